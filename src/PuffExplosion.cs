/*
 * Death effect: Start instantiates the effect with its emitters off, so Start must have run before
 * any explosion. Explode waits a random delay while ExplodeImmediately does not. Both end in Poof,
 * which moves the effect to the object plus offset, plays its sound when sound is on, starts the
 * emitters and destroys this object.
 */
using UnityEngine;
using System;
using System.Collections;

public class PuffExplosion : MonoBehaviour {
	public GameObject effectRef;
	public Vector3 offset;
	public AudioClip soundEffect;
	public AudioSource audioSource;
	
	private GameObject effect;
	private ParticleEmitter[] emitters;
	
	private void Start() {
		// The effect is created up front so that Poof only has to place it and switch it on.
		effect = Instantiate(effectRef) as GameObject;
		emitters = effect.GetComponentsInChildren<ParticleEmitter>();
		foreach (var emitter in emitters) {
			emitter.enabled = false;
			emitter.emit = false;
		}
	}
	
	public void Explode() {
		StartCoroutine(WaitAndExplode());
	}
	
	public void ExplodeImmediately() {
		Poof();
	}
	
	private IEnumerator WaitAndExplode() {
		// The delay is a float between 0 and 0.6 seconds.
		var delay = UnityEngine.Random.Range(0, 0.6f);
		yield return new WaitForSeconds(delay);
		
		Poof();
	}
	
	private void Poof() {
		effect.transform.position = transform.position + offset;
		// With no parent, destroying this object at the end leaves the effect playing.
		effect.transform.parent = null;
		// The public audioSource field is replaced by the effect's own AudioSource.
		audioSource = effect.GetComponent("AudioSource") as AudioSource;
		if (GameData.Instance.IsSoundOn) {
			audioSource.Play();
		}
		foreach (var emitter in emitters) {
			emitter.enabled = true;
			emitter.emit = true;
		}
		Destroy(gameObject);
	}
}
