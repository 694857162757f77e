/*
 * Pops an animated hint sprite in and out beside an object. Start stores the authored scale and
 * shrinks the sprite to zero. Show plays the chosen clip and bounces the scale back up, and Hide
 * shrinks it again. The shown and hidden flags make a repeated Show or Hide do nothing until the
 * opposite call happens.
 */
using UnityEngine;
using System.Collections;

public class GameHint : MonoBehaviour {
	public tk2dAnimatedSprite message;
	
	public enum Type {
		Tick,
		QuestionMark,
		NeedKey
	}
	
	public Type HintType {
		get {
			return hintType;
		}
		set {
			hintType = value;
			// The clip is looked up by the enum name, for example "NeedKey".
			message.Play(hintType.ToString());
		}
	}
	
	public Transform FollowObject {
		get {
			return followObject;
		}
		set {
			followObject = value;
			// The offset is captured when the target is assigned, and LateUpdate keeps that offset
			// while holding rotation fixed.
			followOffset = transform.position - followObject.position;
		}
	}
	
	protected Type hintType;
	
	protected Vector3 scale;
	protected Vector3 followOffset;
	protected PlayerData playerData;
	
	protected Transform followObject;
	
	private bool shown = false;
	private bool hidden = true;
	
	private void Start() {
		playerData = gameObject.GetComponent<PlayerData>();
		
		scale = transform.localScale;
		transform.localScale = Vector3.zero;
	}
	
	private void LateUpdate() {
		if (followObject != null) {
			transform.rotation = Quaternion.identity;
			transform.position = followObject.position + followOffset;
		}
	}
	
	public void Show(Type hintType) {
		if (shown) {
			return;
		}
		
		shown = true;
		hidden = false;
		
		HintType = hintType;

		StopAllCoroutines();
		Go.killAllTweensWithTarget(transform);
		Tween tween = Go.to(transform, 0.3f, new TweenConfig()
			.setEaseType(EaseType.BounceOut)
			.scale(scale, false));
		
		tween.autoRemoveOnComplete = true;
	}
	
	public void Hide(bool instant = true) {
		if (hidden) {
			return;
		}
		
		StopAllCoroutines();
		// Both paths animate over 0.3 s; instant only skips the one-second wait. The delayed path
		// clears only shown, so a Show during the wait cancels the pending hide.
		if (instant) {
			shown = false;
			hidden = true;
			
			Go.killAllTweensWithTarget(transform);
			Tween tween = Go.to(transform, 0.3f, new TweenConfig()
				.setEaseType(EaseType.BounceOut)
				.scale(Vector3.zero, false));
			
			tween.autoRemoveOnComplete = true;
		} else {
			shown = false;
			StartCoroutine(WaitAndHide());
		}
	}
	
	private IEnumerator WaitAndHide() {
		yield return new WaitForSeconds(1.0f);
		
		Hide();
	}
}
