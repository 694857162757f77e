/*
 * Shows a short feedback burst at a touch point. Show turns the screen position into a world
 * point, resets scale and alpha, and then chains a fade-in and a fade-out on the sprite while the
 * transform grows, with the child particle emitters running. When the fade-out ends,
 * InputMarkerComplete stops the emitters and deactivates the object, so each call is one
 * self-contained burst.
 */
using UnityEngine;

public class LANROTOInputMarker : MonoBehaviour {
	
	public GameObject particles;
	public UISprite marker;
	public float showDuration = 0.5f;
	
	private ParticleEmitter[] emitters;
	private TweenChain tweenChain;
	private Tween tweenIn;
	private Tween tweenOut;
	private Tween tweenScale;
	
	private void Awake() {
		// Emitters are gathered once here and reused by Show and InputMarkerComplete. They start
		// switched off. Awake runs when Show first activates the object, before it turns them on.
		emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in emitters) {
			emitter.enabled = false;
			emitter.emit = false;
		}
	}
	
	public void Show(Vector3 position, Color markerColor) {
		// Killing earlier tweens lets a new touch restart the effect partway through, so two
		// chains never fight over alpha and scale.
		Go.killAllTweensWithTarget(marker);
		Go.killAllTweensWithTarget(transform);
		if (tweenChain != null) {
			tweenChain.destroy();
		}
		if (tweenScale != null) {
			tweenScale.destroy();
		}
		
		Vector3 markerPosition = SideScrollingCamera.GetActiveCamera().camera.ScreenToWorldPoint(position);
		markerPosition.z = -1.0f;
		
		transform.position = markerPosition;
		transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		
		marker.color = markerColor;
		marker.alpha = 0.0f;
		
		gameObject.SetActive(true);

		TweenConfig alphaInTweenConfig = new TweenConfig().floatProp("alpha", 1.0f, false);
		TweenConfig scaleTweenConfig = new TweenConfig().scale(Vector3.one, false);
		TweenConfig alphaOutTweenConfig  = new TweenConfig().floatProp("alpha", 0.0f, false).onComplete(InputMarkerComplete);
		
		tweenChain = new TweenChain();
		// Each half takes showDuration / 2. With the default 0.5 that is 0.25 s in and 0.25 s out,
		// so the fade ends together with the scale tween.
		tweenIn = Go.to (marker, showDuration / 2.0f, alphaInTweenConfig);
		tweenOut = Go.to (marker, showDuration / 2.0f, alphaOutTweenConfig);
		tweenChain.append(tweenIn);
		tweenChain.append(tweenOut);
		
		tweenChain.play();
		
		tweenScale = Go.to(transform, showDuration, scaleTweenConfig);
		tweenScale.play();
		
		foreach (ParticleEmitter emitter in emitters) {
			emitter.enabled = true;
			emitter.emit = true;
		}
	}
	
	private void InputMarkerComplete(AbstractTween tween) {
		marker.alpha = 0.0f;
		
		foreach (ParticleEmitter emitter in emitters) {
			emitter.enabled = false;
			emitter.emit = false;
		}
		
		gameObject.SetActive(false);
	}
}
