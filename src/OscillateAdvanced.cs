/*
 * Moves this object, or each listed sub-object, along a sine wave per axis, shifted in phase by
 * timeOffset so several copies can be staggered.
 */
using UnityEngine;

public class OscillateAdvanced : MonoBehaviour {
	
	public GameObject[] subObjects;

    public float timeOffset;
    private bool useRandomTimeOffset;
	public Vector2 randomTimeOffset = new Vector2(0, 1);
	
    private Vector3 startPosition;
    public Vector3 amplitude = new Vector3(0, 0.1f, 0);
	public float oscillationsPerSecond = 1;
	
	private Vector3 positionOffset = Vector3.zero;
	
	void Start() {
		startPosition = this.transform.position;
        if(useRandomTimeOffset)
		  timeOffset = Random.Range(randomTimeOffset.x, randomTimeOffset.y);
	}
	
	void LateUpdate() {
		// timeOffset shifts the phase: at 1 oscillation per second an offset of 0.25 starts each
		// axis a quarter cycle ahead, at its full amplitude.
		float time = Time.timeSinceLevelLoad + timeOffset;
		positionOffset.x = Mathf.Sin(2f * Mathf.PI * time * oscillationsPerSecond) * amplitude.x;
		positionOffset.y = Mathf.Sin(2f * Mathf.PI * time * oscillationsPerSecond) * amplitude.y;
		positionOffset.z = Mathf.Sin(2f * Mathf.PI * time * oscillationsPerSecond) * amplitude.z;

		if (subObjects == null || subObjects.Length == 0) {
			// Without sub-objects the object itself oscillates around its recorded start position.
			this.transform.position = startPosition + positionOffset;
		} else {
			for (int i=0; i<subObjects.Length; i++) {
				// Sub-objects are placed relative to this object's current position, which stays
				// fixed in this branch.
				subObjects[i].transform.position = this.transform.position + positionOffset;
			}
		}
	}
}
