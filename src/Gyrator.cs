/*
 * Jitters the object around its starting local position. Every stepDelay seconds it jumps to a
 * random offset of length up to stepSize, and every component of that offset is non-negative.
 */
using UnityEngine;

public class Gyrator : MonoBehaviour {

	public float stepSize = 0.2f;
	public float stepDelay = 0.2f;

	private float elapsedTime = 0;
	private Vector3 startingPosition;

	// Use this for initialization
	void Start ()
	{
		startingPosition = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
	{
		elapsedTime += Time.deltaTime;

		// A long frame runs several steps: with stepDelay 0.2 and 0.5 s elapsed, two steps run and
		// 0.1 s carries over.
		while(elapsedTime > stepDelay)
        {
			transform.localPosition = startingPosition + new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f)).normalized * (Random.Range (0f, stepSize));
			elapsedTime -= stepDelay;
		}

	}
}
