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
		// The base position is the world origin, not where the object started.
		startPosition = new Vector3();
		timeOffset = Random.Range(randomTimeOffset.x, randomTimeOffset.y);
	}
	
	void LateUpdate() {
		float time = Time.timeSinceLevelLoad + timeOffset;
		// positionOffset never changes from zero, so this holds the object at the origin every
		// frame.
		this.transform.position = startPosition + positionOffset;
	}
}
