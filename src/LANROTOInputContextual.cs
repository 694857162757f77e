/*
 * Swaps the contextual button's sprite to the prefix plus the context name, putting it on the
 * InGameUI layer when the context is empty and on the UI layer otherwise.
 */
using UnityEngine;

public class LANROTOInputContextual : LANROTOInputButton {
	public string spriteNamePrefix = "gui_gamepad_";
	private string context = string.Empty;
	
	public string Context{
		get{return context;}
	}
    public void ShowInputContext(string context) {
        if(gameObject==null){
			return;
		}
		this.context = context;
		if(context == string.Empty){
			gameObject.layer = LayerMask.NameToLayer("InGameUI");
		}else{
			gameObject.layer = LayerMask.NameToLayer("UI");			
		}
        buttonBackground.spriteName = spriteNamePrefix + context;
    }
}
