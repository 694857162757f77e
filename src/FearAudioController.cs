/*
 * Keeps the stage ambience volume in step with the player's fear. Each FearChange event writes
 * fear.Amount straight into the music manager's AmbienceVolume, and the subscription is held only
 * while the component is enabled.
 */
using UnityEngine;

public class FearAudioController : MonoBehaviour {
	public PlayerData playerData;
	
	StageMusicManager musicManager;
	
	private void Start() {
		musicManager = GetComponent<StageMusicManager>();
	}
	
	private void OnEnable() {
		playerData.FearChange += HandlePlayerDataFearChange;
	}
	
	private void OnDisable() {
		playerData.FearChange -= HandlePlayerDataFearChange;
	}

	private void HandlePlayerDataFearChange(PlayerFear fear) {
		musicManager.AmbienceVolume = fear.Amount;
	}
}
