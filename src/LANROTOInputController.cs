/*
 * Each LateUpdate marks the contextual action as pressed while the on-screen contextual button is
 * held or the Fire1 input is down. Context changes are forwarded to that button.
 */
using UnityEngine;

public class LANROTOInputController : MonoBehaviour {
	public LANROTOInputContextual inputContext;
	protected bool inputContextual = false;
	
	public bool IsContextualPressed{
		get{return inputContextual;}
	}
	
	private void LateUpdate(){
        
        if(inputContext.IsPressed || Input.GetButton("Fire1")) {
			inputContextual = true;
		}else{
			inputContextual = false;
		}
	}

    public void ShowInputContext(string context) {
        inputContext.ShowInputContext(context);
    }
}
