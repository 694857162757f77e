/*
 * Data for one tween: the target object, start time, start and end positions, duration and ease
 * delegate. It also carries optional SendMessage method names, with Hashtable parameters, for
 * per-step and completion callbacks. pTweenUpdater reads these fields on each FixedUpdate.
 */
using UnityEngine;
using System.Collections;

public class pTweenObject  {

	public GameObject gameObject;

	public float startTime;
	public Vector3 start;
	public Vector3 end;
	public float duration;
	public EaseFunction ease;
	public string onComplete;
	public Hashtable onCompleteParams;
	public string onUpdate;
	public Hashtable onUpdateParams;

	public pTweenObject(GameObject gameObject, Vector3 start, Vector3 end, float duration, pTween.EaseType easeType)
	{
		this.gameObject = gameObject;
		// Timing starts at Time.time when the object is constructed, not at the next physics step.
		this.startTime = Time.time;
		this.start = start;
		this.end = end;
		this.duration = duration;
		this.ease = pTween.GetEaseFunction(easeType);
	}
	
	/// <summary>
	/// Missing keys keep their defaults; with no easeType, ease is GetEaseFunction's QuadInOut default.
	/// </summary>
	public pTweenObject(GameObject gameObject, Hashtable args)
	{
		this.gameObject = gameObject;
		this.startTime = Time.time;
		if(args.ContainsKey("start"))
		{
			this.start = (Vector3)args["start"];
		}
		if(args.ContainsKey("end"))
		{
			this.end = (Vector3)args["end"];
		}
		// Without a duration key, duration stays 0, and the updater snaps the object to end on its
		// first step.
		if(args.ContainsKey("duration"))
		{
			// The value must be boxed as a float; an int or double in the table makes this
			// unboxing cast throw.
			this.duration = (float)args["duration"];
		}
		if(args.ContainsKey("easeType"))
		{
			// The value is unboxed as int and then cast to EaseType; numbers outside the enum fall
			// to QuadInOut in GetEaseFunction.
			this.ease = pTween.GetEaseFunction((pTween.EaseType)(int)args["easeType"]);
		}
		else
		{
			this.ease = pTween.GetEaseFunction(pTween.EaseType.QuadInOut);
		}
		if(args.ContainsKey("onComplete"))
		{
			this.onComplete = (string)args["onComplete"];
		}
		if(args.ContainsKey("onCompleteParams"))
		{
			this.onCompleteParams = (Hashtable)args["onCompleteParams"];
		}
		if(args.ContainsKey("onUpdate"))
		{
			this.onUpdate = (string)args["onUpdate"];
		}
		if(args.ContainsKey("onUpdateParams"))
		{
			this.onUpdateParams = (Hashtable)args["onUpdateParams"];
		}
	}
}
