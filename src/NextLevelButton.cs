/*
 * Loads the next scene by index, wrapping from the last scene back to scene 0.
 */
using UnityEngine;

public class NextLevelButton : SceneSelectButton {
    public override void OnClick() {     
		levelToLoad = Application.loadedLevel >= Application.levelCount-1?0:Application.loadedLevel+1;
		base.OnClick();
    }
}
