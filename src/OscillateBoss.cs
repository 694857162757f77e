/*
 * Moves this object around its start position along a sine wave, the same phase on every axis,
 * with a random phase chosen at start.
 */
using UnityEngine;

public class OscillateBoss : MonoBehaviour {
	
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
		// One sine value scales the whole amplitude vector, so at 2 oscillations per second and
		// time 0.125 the offset is exactly the amplitude.
		positionOffset = Mathf.Sin(2f * Mathf.PI * time * oscillationsPerSecond) * amplitude;
		this.transform.position = startPosition + positionOffset;
	}
}
