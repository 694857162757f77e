/*
 * Swaps root's renderer material to blinkMaterial for blinkDuration seconds at random intervals,
 * then restores mainMaterial. Update counts time toward nextBlink and Blink does the swap and the
 * wait. ResetBlink draws the next interval between blinkDelayMin and blinkDelayMax and restarts
 * the count. The isBlinking flag keeps a second Blink from starting meanwhile.
 */
using UnityEngine;
using System.Collections;

public class MaterialBlinkController : MonoBehaviour
{
	public Transform root;

    public Material mainMaterial;
    public Material blinkMaterial;
	
	public float blinkDuration = 0.3f;
	public float blinkDelayMax = 3.5f;
	public float blinkDelayMin = 0.5f;
	
	private float checkTime;
	private float nextBlink;
	
	private bool isBlinking;

	// Use this for initialization
	void Start ()
	{
		ResetBlink();
	}
	
	// Update is called once per frame
	void Update ()
	{
		checkTime += Time.deltaTime;
		
		if(checkTime >= nextBlink && !isBlinking){
			StartCoroutine(Blink());
		}
	}
	
	void OnDisable ()
	{
		// Deactivating stops a waiting blink, so its end is done here.
		if(isBlinking){
			root.gameObject.renderer.material = mainMaterial;
			ResetBlink();
		}
	}
	
	private IEnumerator Blink()
	{
		isBlinking = true;
		
        root.gameObject.renderer.material = blinkMaterial;
		
		yield return new WaitForSeconds(blinkDuration);
		
        root.gameObject.renderer.material = mainMaterial;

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
		
		checkTime = 0;
	}
}
