/*
 * Polls each frame until the player is inside this trigger and in the target PlayerState, then
 * shows the localized hint on the shared label for hintDuration. With clearOnExitState set,
 * HideHint waits for the player to leave or change state and clears the text. If acceptReenter is
 * set, it then starts waiting again.
 */
using UnityEngine;
using System.Collections;

public class HintControllerOnEnterInState : HintControllerBase {
	public PlayerData playerData;
	public PlayerState target;
	
	private bool haveEntered = false;
	private bool isInTrigger;
	
	public bool clearOnExitState = true;
	public bool acceptReenter = true;
	
	private string hintValue = string.Empty;

	void Start () {
		GameObject hintObject = GameObject.Find("GameHintLabel");
		hintLabel = hintObject.GetComponent<UILabel>();
		
		if (hintLabel == null) {
			return;
		}
		
		StartCoroutine(WaitAndShowHint());
	}
	
	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			isInTrigger = true;
			haveEntered = true;
		}
	}
	
	private void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			isInTrigger = false;
		}
	}
	
	public IEnumerator WaitAndShowHint() {
		// A missing playerData keeps the loop waiting, with one check per frame.
		while (!isInTrigger || playerData == null || playerData.State != (int)target) {
			yield return null;
		}
		
		if (hint != string.Empty) {
			hintLabel.StopAllCoroutines();
		}
		
		hintLabel.StartCoroutine(ShowHint());
		
		if (clearOnExitState) {
			StartCoroutine(HideHint());
		}
	}
	
	public IEnumerator ShowHint() {
		string key = hint.Replace("\\n", string.Empty).Trim();
		hintValue = GameData.Instance.LanguageList.GetValueForKey(key);
		hintLabel.text = hintValue;
		
		OnStateChange(HintControllerBase.State.Enabled);
		
		yield return new WaitForSeconds(hintDuration);
		
		if (hintLabel.text == hintValue) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);
		
		// This coroutine runs on the label, but the call stops the coroutines on this component,
		// which ends the HideHint watcher once the timed display is over.
		StopAllCoroutines();
	}
	
	public IEnumerator HideHint() {
		while (isInTrigger && (playerData == null || playerData.State == (int)target)) {
			yield return null;
		}
		
		if (hintLabel.text == hintValue) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);

		hintLabel.StopAllCoroutines();
		// Stopping everything here and then starting a fresh wait leaves exactly one
		// WaitAndShowHint running.
		StopAllCoroutines();
		
		if (acceptReenter) {
			StartCoroutine(WaitAndShowHint());
		}
	}
}
