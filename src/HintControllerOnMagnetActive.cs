/*
 * Waits from Start until the player's magnet is active, then shows the raw hint text for
 * hintDuration. With clearOnMagnetDeactivate set, it clears the text as soon as the magnet turns
 * off. As with the state hints, StateChange fires on show and clear, and the wait runs only once.
 */
using UnityEngine;
using System.Collections;

public class HintControllerOnMagnetActive : HintControllerBase {
	public PlayerData playerData;
	public PlayerState target;
	
	public bool clearOnMagnetDeactivate = true;

	void Start () {
		GameObject hintObject = GameObject.Find("GameHintLabel");
		hintLabel = hintObject.GetComponent<UILabel>();
		
		if (hintLabel == null) {
			return;
		}
		
		StartCoroutine(WaitAndShowHint());
	}
	
	public IEnumerator WaitAndShowHint() {
		while (playerData == null || !playerData.IsMagnetActive) {
			yield return null;
		}
		
		if (hint != string.Empty) {
			hintLabel.StopAllCoroutines();
		}
		
		hintLabel.StartCoroutine(ShowHint());
		
		if (clearOnMagnetDeactivate) {
			StartCoroutine(HideHint());
		}
	}
	
	public IEnumerator ShowHint() {
		hintLabel.text = hint;
		
		OnStateChange(HintControllerBase.State.Enabled);
		
		yield return new WaitForSeconds(hintDuration);
		
		if (hintLabel.text == hint) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);
		
		// Stops the HideHint watcher on this component once the timed clear has happened.
		StopAllCoroutines();
	}
	
	public IEnumerator HideHint() {
		while (playerData == null || playerData.IsMagnetActive) {
			yield return null;
		}
		
		if (hintLabel.text == hint) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);

		// Cancels the timed clear in ShowHint, since the text has already been removed.
		hintLabel.StopAllCoroutines();
		StopAllCoroutines();
	}
}
