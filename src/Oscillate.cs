/*
 * Moves this object, or each listed sub-object, along a sine wave per axis, with a random phase
 * chosen at start so copies do not move in step.
 */
using UnityEngine;

public class Oscillate : MonoBehaviour {
	
	public GameObject[] subObjects;

	public Vector2 randomTimeOffset = new Vector2(0, 1);
	public Vector3 amplitude = new Vector3(0, 0.1f, 0);
	public float oscillationsPerSecond = 2;
	
	private float timeOffset = 0;
	private Vector3 startPosition;
	private Vector3 positionOffset = Vector3.zero;
	
	void Start() {
		startPosition = this.transform.position;
		timeOffset = Random.Range(randomTimeOffset.x, randomTimeOffset.y);
	}
	
	void LateUpdate() {
		float time = Time.timeSinceLevelLoad + timeOffset;
		// Worked example: at 2 oscillations per second and time 0.125 the sine argument is π/2, so
		// the offset equals the full amplitude, e.g. 0.1 on y.
		positionOffset.x = Mathf.Sin(2f * Mathf.PI * time * oscillationsPerSecond) * amplitude.x;
		positionOffset.y = Mathf.Sin(2f * Mathf.PI * time * oscillationsPerSecond) * amplitude.y;
		positionOffset.z = Mathf.Sin(2f * Mathf.PI * time * oscillationsPerSecond) * amplitude.z;

		if (subObjects == null || subObjects.Length == 0) {
			// Without sub-objects the object itself oscillates around its recorded start position.
			this.transform.position = startPosition + positionOffset;
		} else {
			for (int i=0; i<subObjects.Length; i++) {
				// Sub-objects are placed relative to this object's current position, not to the
				// start position, and this object stays put.
				subObjects[i].transform.position = this.transform.position + positionOffset;
			}
		}
	}
}
