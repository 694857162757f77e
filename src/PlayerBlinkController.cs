/*
 * Makes the player blink by swapping the material on the Root_M renderer found in Start. Update
 * adds up time until a random delay passes, then a coroutine shows the blink material for
 * blinkDuration and restores the rim material. ResetBlink draws the next delay and restarts the
 * count.
 */
using UnityEngine;
using System.Collections;

public class PlayerBlinkController : MonoBehaviour
{
	public PlayerData 	data;
	public float 		blinkDuration = 0.3f;
	public float 		blinkDelayMax = 3.5f;
	public float 		blinkDelayMin = 0.5f;
	
	private Transform 	root;
	private Material 	rimMaterial;
	private Material 	blinkMaterial;

	private float 		checkTime;
	private float 		nextBlink;
	private bool 		isBlinking;

	private void Start()
	{
		root = gameObject.transform.Find("Main/FKSystem/CenterExtra_M/Center_M/Root_M");
		rimMaterial = data.rimMaterial;
		blinkMaterial = data.blinkMaterial;

		ResetBlink();
	}

	private void Update()
	{
		if(data.State == PlayerData.CAMOUFLAGE)
		{
			// In camouflage the count is cleared every frame, so no blink starts until the state
			// changes.
			ResetBlink();
			StopAllCoroutines();
			return;
		}

		checkTime += Time.deltaTime;

		if(checkTime >= nextBlink && !isBlinking)
		{
			StartCoroutine(Blink());
		}
	}

	private IEnumerator Blink()
	{
		isBlinking = true;
		root.gameObject.renderer.material = blinkMaterial;
		yield return new WaitForSeconds(blinkDuration);
		root.gameObject.renderer.material = rimMaterial;
		ResetBlink();
	}

	private float NextBlink()
	{
		return Random.Range(blinkDelayMin, blinkDelayMax);
	}

	private void ResetBlink()
	{
		isBlinking = false;
		nextBlink = NextBlink();
		checkTime = 0.0f;
	}
}
