/*
 * Reloads the current scene by handing its index to the base scene button.
 */
using UnityEngine;

public class ReplayButton : SceneSelectButton {
    public override void OnClick() {
        levelToLoad = Application.loadedLevel;
		base.OnClick();
    }
}
