/*
 * One updater MonoBehaviour moves all tweened objects through physics. Each FixedUpdate it
 * evaluates each tween's ease per axis and sets the rigidbody velocity toward that point. Once the
 * duration has passed, it snaps the object to the end, zeroes velocity, sends the completion
 * message and drops the tween. It works on pTween's static list rather than a copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class pTweenUpdater : MonoBehaviour {

	//--------------------------------------------------
	// Static
	
	private static pTweenUpdater instance;
	public static pTweenUpdater Instance
	{
		get
		{
			return instance;
		}
	}
	
	public static pTweenUpdater Instantiate()
	{
		GameObject go = new GameObject();
		go.name = "pTweenUpdater";
		pTweenUpdater dtu = go.AddComponent<pTweenUpdater>();
		// instance is set only here; once this object is destroyed, Unity's null comparison on the
		// old reference is true, so pTween.MoveTo creates a new updater.
		instance = dtu;
		return dtu;
	}
	
	//--------------------------------------------------
	// Private
	
	private List<pTweenObject> currentTweens;
	
	//--------------------------------------------------
	// Monobehavior
	
	public void Awake()
	{
		// This is the same list object as pTween.currentTweens, so tweens that MoveTo adds later
		// are seen without notifying the updater.
		currentTweens = pTween.currentTweens;
		
		// Walking backwards lets RemoveAt drop tweens whose objects were destroyed without
		// skipping the next entry.
		for(int i=currentTweens.Count-1; i>= 0; --i)
		{
			pTweenObject tweenObject = currentTweens[i];
			if(tweenObject.gameObject == null)
				currentTweens.RemoveAt(i);
		}
	}
	
	public void OnDestroy()
	{
	}
	
	public void FixedUpdate()
	{
		for(int i=currentTweens.Count-1; i>= 0; --i)
		{
			Rigidbody rb;
			pTweenObject tweenObject = currentTweens[i];
			// Drops the tween of an object destroyed while it ran.
			if(tweenObject.gameObject == null)
			{
				currentTweens.RemoveAt(i);
				continue;
			}
			rb = tweenObject.gameObject.rigidbody;
			if(rb == null)
			{
				// Adds a rigidbody without gravity so that velocity can move the object and it stays
				// at the end.
				rb = tweenObject.gameObject.AddComponent<Rigidbody>();
				rb.useGravity = false;
			}
			// Inside FixedUpdate, Time.time advances in fixed steps, so elapsed time grows by the
			// fixed timestep on each call.
			float timeElapsed = Time.time - tweenObject.startTime;
			if(timeElapsed < tweenObject.duration)
			{
				// Each axis eases separately: with QuadInOut, start x 0, end x 10 and duration 2,
				// at 0.5 s the value is 10/2 × 0.5² = 1.25.
				Vector3 vector = new Vector3(tweenObject.ease(timeElapsed, tweenObject.start.x, tweenObject.end.x -  tweenObject.start.x, tweenObject.duration),
											 tweenObject.ease(timeElapsed, tweenObject.start.y, tweenObject.end.y - tweenObject.start.y, tweenObject.duration),
											 tweenObject.ease(timeElapsed, tweenObject.start.z, tweenObject.end.z - tweenObject.start.z, tweenObject.duration));
				// Velocity is 100 times the gap between the eased point and the current position;
				// how far the body moves each step depends on the fixed timestep.
				tweenObject.gameObject.rigidbody.velocity = (vector - tweenObject.gameObject.transform.position) * 100;
				
				if(tweenObject.onUpdate != null)
				{
					if(tweenObject.onUpdateParams != null)
						tweenObject.gameObject.SendMessage(tweenObject.onUpdate, tweenObject.onUpdateParams);
					else
						tweenObject.gameObject.SendMessage(tweenObject.onUpdate);
				}
			}
			else
			{
				// Setting position exactly to end and zeroing velocity removes any offset left
				// over from the velocity steps.
				tweenObject.gameObject.transform.position = tweenObject.end;
				tweenObject.gameObject.rigidbody.velocity =  Vector3.zero;
				if(tweenObject.onComplete != null)
				{
					if(tweenObject.onCompleteParams != null)
						tweenObject.gameObject.SendMessage(tweenObject.onComplete, tweenObject.onCompleteParams);
					else
						tweenObject.gameObject.SendMessage(tweenObject.onComplete);
				}
				// Removing at i while walking backwards keeps the indices of the tweens not yet
				// visited valid.
				currentTweens.RemoveAt(i);
			}
		}
	}
}
