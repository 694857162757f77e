using UnityEngine;

/// <summary>
/// Shows hint objects and hides the others, driven either by a hint controller or by player
/// triggers.
/// </summary>
public class ShowHideObjects_02 : MonoBehaviour {
	
	public GameObject[] gameObjects;
	public GameObject[] gameObjectsToHide;
	public bool acceptReenter = true;
	public HintControllerBase hintController;
	
	private bool haveEntered;
	
	private void OnEnable()
	{
		if( hintController != null) {
			hintController.StateChange += OnStateChange;
		}
	}
	
	private void OnDisable()
	{
		if( hintController != null) {
			hintController.StateChange -= OnStateChange;
		}
	}

	
	private void OnTriggerEnter(Collider other){
		// When a controller is assigned, its state alone drives visibility.
		if(hintController != null) { return; } // we dont want to listen to trigger if controller is assigned
		if(haveEntered && !acceptReenter) {	return;	}
		// ok colllider with "player" tag collides with control point, show arrow
		if(other.tag == "Player") {
			Show();
			
		}
	}
	
	private void OnTriggerExit(Collider other){
		if(hintController != null) { return; } //  we dont want to listen to trigger if controller is assigned
		if(other.tag == "Player") {	Hide();	}
	}
	
	private void Show() {
	    for(int i = 0; i < gameObjects.Length; i++) {
			GameObject g = gameObjects[i];
	        g.animation.Play();
            g.renderer.enabled = true;
			// Set only inside the loop, so an empty array never marks the hint as entered.
			haveEntered = true;
	    }
		
		for(int i = 0; i < gameObjectsToHide.Length; i++) {
			GameObject g = gameObjectsToHide[i];
	        g.animation.Stop();
            g.renderer.enabled = false;
	    }
	}
	
	private void Hide() {
	    for(int i = 0; i < gameObjects.Length; i++) {
			GameObject g = gameObjects[i];
	        g.animation.Stop();
            g.renderer.enabled = false;
	    }
	}
	
	private void OnStateChange(HintControllerBase.State state) {
		switch(state)
		{
		case HintControllerBase.State.Enabled:
			Show();
			break;
		case HintControllerBase.State.Disabled:
			Hide();
			break;
		}
		
	}
	
}
