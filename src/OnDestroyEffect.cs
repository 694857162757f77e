/*
 * Spawns copies of the emitter prefabs up front with emission off, then on destruction moves them
 * to this object's position and turns emission on, so the burst appears where the object was.
 */
using UnityEngine;

public class OnDestroyEffect : MonoBehaviour {

	public GameObject[] emitters;
	private GameObject[] _emitters;

	private void Awake() {
		_emitters = new GameObject[emitters.Length];
		for (int i=0; i<emitters.Length; i++) {
			GameObject emitter = Instantiate(this.emitters[i]) as GameObject;
			// Copies lacking a particle emitter leave their slot null, and OnDestroy skips null
			// slots.
			if (emitter == null || emitter.particleEmitter == null) continue;
			
			emitter.particleEmitter.emit = false;
			_emitters[i] = emitter;
		}
	}

	private void OnDestroy() {		
		foreach (GameObject emitter in _emitters) {
			if (emitter == null || emitter.particleEmitter == null) continue;
			
			emitter.transform.position = transform.position;
			emitter.particleEmitter.emit = true;
		}
	}
}
