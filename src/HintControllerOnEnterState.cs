/*
 * Waits from Start until playerData reports the target state, then shows the localized hint. With
 * clearOnExitState set, it clears the hint when the state changes. Nothing restarts the wait, so
 * the hint appears at most once per instance.
 */
using UnityEngine;
using System.Collections;

public class HintControllerOnEnterState : HintControllerBase {
	public PlayerData playerData;
	public PlayerState target;
	
	public bool clearOnExitState = true;
	private string hintValue = string.Empty;

	void Start () {
		GameObject hintObject = GameObject.Find("GameHintLabel");
		hintLabel = hintObject.GetComponent<UILabel>();
		
		if (hintLabel == null) {
			return;
		}
		
		StartCoroutine(WaitAndShowHint());
	}
	
	public IEnumerator WaitAndShowHint() {
		// A missing playerData keeps the loop waiting, with one check per frame.
		while (playerData == null || playerData.State != (int)target) {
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
		
		StopAllCoroutines();
	}
	
	public IEnumerator HideHint() {
		while (playerData == null || playerData.State == (int)target) {
			yield return null;
		}
		
		if (hintLabel.text == hintValue) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);

		// Stopping the label's coroutines cancels the timed clear still pending in ShowHint.
		hintLabel.StopAllCoroutines();
		StopAllCoroutines();
	}
}
