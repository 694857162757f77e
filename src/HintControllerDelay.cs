/*
 * Shows the raw hint text delay seconds after the player enters the trigger, then clears it after
 * hintDuration. StateChange Enabled fires when the text appears rather than on entry, and leaving
 * the trigger clears the text if it is still showing.
 */
using UnityEngine;
using System.Collections;

public class HintControllerDelay : HintControllerBase {

	private bool haveEntered = false;
	
	public float delay;
	public bool acceptReenter = true;
	
	void Start () {
		GameObject hintObject = GameObject.Find("GameHintLabel");
		hintLabel = hintObject.GetComponent<UILabel>();
	}
	
	public void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			if (haveEntered && !acceptReenter) {
				return;
			}
			
			if (hintLabel == null) {
				return;
			}
			
			// The wait runs on this component, while the display runs on the label so that other
			// hints can cancel it.
			StartCoroutine(WaitAndShowHint());
			
			haveEntered = true;
		}
	}
	
	public void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			if (hintLabel.text == hint) {
				hintLabel.text = string.Empty;
			}
			OnStateChange(HintControllerBase.State.Disabled);
		}
	}
	
	public IEnumerator WaitAndShowHint() {
		yield return new WaitForSeconds(delay);
		
		if (hint != string.Empty) {
			hintLabel.StopAllCoroutines();
		}
		
		hintLabel.StartCoroutine(ShowHint());
	}
	
	public IEnumerator ShowHint() {
		hintLabel.text = hint;
		
		OnStateChange(HintControllerBase.State.Enabled);
		
		yield return new WaitForSeconds(hintDuration);
		
		if (hintLabel.text == hint) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);
	}
}
