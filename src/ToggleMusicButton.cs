/*
 * Binds a checkbox to the music setting: Awake shows the stored value, and every state change
 * writes it back.
 */
using UnityEngine;

public class ToggleMusicButton : MonoBehaviour {
	private UICheckbox checkbox;
	
	public void Awake(){
		checkbox = GetComponent<UICheckbox>();
		checkbox.isChecked = GameData.Instance.IsMusicOn;
		checkbox.onStateChange = HandleCheckboxStateChange;
	}
	
	private void HandleCheckboxStateChange(bool state){
		GameData.Instance.IsMusicOn = state;
	}
}
