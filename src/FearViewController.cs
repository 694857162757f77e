/*
 * Drives a UISlider from the player's fear level by showing its inverse, so fear 0.25 sets the
 * slider to 0.75 and full fear empties it.
 */
using UnityEngine;

public class FearViewController : MonoBehaviour {
	public PlayerData playerData;
	
	private UISlider healthIndicator;

	private void Start() {
		healthIndicator = GetComponent(typeof(UISlider)) as UISlider;
		healthIndicator.enabled = false;
	}
	
	private void OnEnable() {
		playerData.FearChange += HandlePlayerDataFearChange;
	}
	
	private void OnDisable() {
		playerData.FearChange -= HandlePlayerDataFearChange;
	}

	private void HandlePlayerDataFearChange(PlayerFear fear) {
		healthIndicator.sliderValue = 1.0f - fear.Amount;
	}
}
