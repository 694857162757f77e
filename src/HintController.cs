/*
 * Shows a localized hint on the shared GameHintLabel when the player enters this trigger. The hint
 * clears on exit or after hintDuration, and StateChange is raised as Enabled on entry and Disabled
 * on clearing.
 */
using UnityEngine;
using System.Collections;

public class HintController : HintControllerBase {

	private bool haveEntered = false;
	private string hintValue = string.Empty;
	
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
			
			if (hint != string.Empty) {
				// ShowHint runs on the label, so stopping the label's coroutines cancels another
				// hint's pending clear before this one takes over.
				hintLabel.StopAllCoroutines();
				hintLabel.StartCoroutine(ShowHint());
			}
			
			OnStateChange(HintControllerBase.State.Enabled);
			
			haveEntered = true;
		}
	}
	
	public void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			if (hintLabel.text == hintValue) {
				hintLabel.text = string.Empty;
			}
			OnStateChange(HintControllerBase.State.Disabled);
		}
	}
	
	public IEnumerator ShowHint() {
		// The literal pair of characters backslash and n is removed and the ends are trimmed to
		// make the lookup key. For example, "OPEN\nDOOR " typed with a real backslash becomes
		// "OPENDOOR".
		string key = hint.Replace("\\n", string.Empty).Trim();
		hintValue = GameData.Instance.LanguageList.GetValueForKey(key);
		hintLabel.text = hintValue;
		
		yield return new WaitForSeconds(hintDuration);
		
		// The label is cleared only if it still shows this hint, so a newer hint written meanwhile
		// survives.
		if (hintLabel.text == hintValue) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);
	}
}
