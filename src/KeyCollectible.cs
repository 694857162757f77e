/*
 * Collecting marks the key as held on the collector's PlayerData, hides its hint and sends a
 * key-pickup notification; collectors without PlayerData are ignored.
 */
using UnityEngine;

public class KeyCollectible : Collectible {

	#region implemented abstract members of Collectible
	
	protected override void OnCollected (GameObject collector)
	{
		PlayerData playerData = collector.GetComponent<PlayerData>();
		if(playerData == null) return;
		
		playerData.IsKeyCollected = true;
		playerData.hint.Hide(true);
		EntityData.SendNotification((int)EntityAction.KeyPickup);
	}

	#endregion

}
