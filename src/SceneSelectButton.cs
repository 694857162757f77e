/*
 * A click loads the scene for its level value through the shared scene transition.
 */
using UnityEngine;

public class SceneSelectButton : MonoBehaviour {
    public GameLevel level;

    protected int levelToLoad;
    protected SceneTransitionController sceneTransition;
    private Vector2 buttonMovementTollerance = new Vector2(20, 20);
    public virtual void Start()
    {
        this.levelToLoad = (int)level;
    }

    public virtual void OnClick()
    {
        // Horizontal drags beyond 20 units cancel the click: a totalDelta.x of -25 or 21 cancels
        // it, while 15 lets it through. Vertical movement is not checked.
        if (UICamera.currentTouch.totalDelta.x < (buttonMovementTollerance.x * -1f) || UICamera.currentTouch.totalDelta.x > buttonMovementTollerance.x)
            return;
        if (levelToLoad < Application.levelCount) 
            GameData.Instance.SceneTransition.LoadScene(levelToLoad, "loading");
    }
}
