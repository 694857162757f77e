/*
 * Static entry point for position tweens. MoveTo builds a pTweenObject from either explicit
 * arguments or a Hashtable and appends it to the shared static currentTweens list. On first use it
 * creates the pTweenUpdater GameObject, which then drives every listed tween in FixedUpdate.
 * GetEaseFunction maps an EaseType to an easing delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Easing;

public class pTween 
{
	public static List<pTweenObject> currentTweens = new List<pTweenObject>();
	
	public enum EaseType {Linear, QuadIn, QuadOut, QuadInOut, BounceIn, BounceOut, BounceInOut};
	
	public static EaseFunction GetEaseFunction(EaseType easeType)
	{
		// QuadInOut is the fallback for any value outside the enum, such as an out-of-range int
		// cast from a Hashtable.
		EaseFunction function = new EaseFunction(Quad.EaseInOut);
		switch(easeType)
		{
		case EaseType.Linear:
			function = new EaseFunction(Linear.Ease);
			break;
		case EaseType.QuadIn:
			function = new EaseFunction(Quad.EaseIn);
			break;
		case EaseType.QuadOut:
			function = new EaseFunction(Quad.EaseOut);
			break;
		case EaseType.QuadInOut:
			function = new EaseFunction(Quad.EaseInOut);
			break;
		case EaseType.BounceIn:
			function = new EaseFunction(Bounce.EaseIn);
			break;
		case EaseType.BounceOut:
			function = new EaseFunction(Bounce.EaseOut);
			break;
		case EaseType.BounceInOut:
			function = new EaseFunction(Bounce.EaseInOut);
			break;
		}
		return function;
	}
	
	public static pTweenObject MoveTo(GameObject gameObject, Vector3 position, float duration, EaseType easeType)
	{
		pTweenObject tweenObject = new pTweenObject(gameObject, gameObject.transform.position, position, duration, easeType);

		// The tween is added before the updater is created, so the updater's Awake, which adopts
		// this same list, already sees it.
		currentTweens.Add(tweenObject);
		
		if(pTweenUpdater.Instance == null)
		{
			pTweenUpdater.Instantiate();
		}
		
		return tweenObject;
	}
	
	public static pTweenObject MoveTo(GameObject gameObject, Hashtable args)
	{
		// The caller's Hashtable is modified, and Add throws if start or end is already present,
		// so a table cannot be passed twice. position must hold a Vector3 or the cast in
		// pTweenObject fails.
		args.Add("start", gameObject.transform.position);
		args.Add("end", args["position"]);
		
		pTweenObject tweenObject = new pTweenObject(gameObject, args);

		currentTweens.Add(tweenObject);
		
		if(pTweenUpdater.Instance == null)
		{
			pTweenUpdater.Instantiate();
		}
		
		return tweenObject;
	}
}
