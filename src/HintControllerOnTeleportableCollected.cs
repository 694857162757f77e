/*
 * Shows the raw hint text after a teleportable is collected and, with clearOnTeleportableUsed set,
 * clears it once one is used. The two remote-data events flip a pair of flags that the coroutines
 * poll every frame. If the label or remoteData is missing, Start returns before subscribing, and
 * the hint never appears.
 */
using UnityEngine;
using System.Collections;

public class HintControllerOnTeleportableCollected : HintControllerBase {
	public TeleportRemoteData remoteData;
	
	private bool teleportableUsed = false;
	private bool teleportableCollected = false;
	
	public bool clearOnTeleportableUsed = true;

	void Start () {
		GameObject hintObject = GameObject.Find("GameHintLabel");
		hintLabel = hintObject.GetComponent<UILabel>();
		
		if (hintLabel == null) {
			return;
		}
		
		if (remoteData == null) {
			return;
		}
		
		remoteData.TeleportableCollected += HandleRemoteDataTeleportableCollected;
		remoteData.TeleportableUsed += HandleRemoteDataTeleportableUsed;
		
		StartCoroutine(WaitAndShowHint());
	}

	private void HandleRemoteDataTeleportableUsed (Teleportable teleportable)
	{
		// Collecting and using exclude each other: each handler sets its own flag and clears the
		// other, so the latest event wins.
		teleportableUsed = true;
		teleportableCollected = false;
	}

	private void HandleRemoteDataTeleportableCollected (Teleportable teleportable)
	{
		teleportableUsed = false;
		teleportableCollected = true;
	}
	
	public IEnumerator WaitAndShowHint() {
		while (!teleportableCollected) {
			yield return null;
		}
		
		if (hint != string.Empty) {
			hintLabel.StopAllCoroutines();
		}
		
		hintLabel.StartCoroutine(ShowHint());
		
		if (clearOnTeleportableUsed) {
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
		
		// Ends the HideHint poll after the timed display has cleared itself.
		StopAllCoroutines();
	}
	
	public IEnumerator HideHint() {
		while (!teleportableUsed) {
			yield return null;
		}
		
		if (hintLabel.text == hint) {
			hintLabel.text = string.Empty;
		}
		
		OnStateChange(HintControllerBase.State.Disabled);
		
		hintLabel.StopAllCoroutines();
		StopAllCoroutines();
	}
}
