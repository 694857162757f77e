/*
 * Binds a checkbox to the sound setting: Awake shows the stored value, and every state change
 * writes it back.
 */
using UnityEngine;

public class ToggleSoundButton : MonoBehaviour {
	private UICheckbox checkbox;
	
	public void Awake(){
		checkbox = GetComponent<UICheckbox>();
		checkbox.isChecked = GameData.Instance.IsSoundOn;
		checkbox.onStateChange = HandleCheckboxStateChange;
	}
	
	private void HandleCheckboxStateChange(bool state){
		GameData.Instance.IsSoundOn = state;
	}
}
