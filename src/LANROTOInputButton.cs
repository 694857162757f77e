/*
 * Tracks the press state from the OnPress message and fades the background sprite between inactive
 * and active alpha over 0.2 seconds, starting faded to the inactive alpha.
 */
using UnityEngine;

public class LANROTOInputButton : MonoBehaviour {
	public UISprite buttonBackground;
    protected bool isPressed;
    public float inactiveAlpha = 0.3f;
    public float activeAlpha = 1.0f;
    protected bool hasReleased=true;
    public bool IsPressed {
        get {
            return isPressed;
        }
    }

    /// <summary>
    /// This class only stores the release flag, which other code reads and sets.
    /// </summary>
    public bool HasReleased {
        get {
            return hasReleased;
        }
        set {
            hasReleased = value;
        }
    }
	// Use this for initialization
	void Start () {
		if (buttonBackground == null) {
			// Falls back to the first sprite among the children when none is assigned.
			buttonBackground = GetComponentInChildren<UISprite>();
		}
        Activate(false);
	}
	
    private void OnPress(bool pressed){
        isPressed = pressed;
        Activate(isPressed);
    }
	
	public virtual void Activate(bool pressed){
        float alpha = pressed?activeAlpha:inactiveAlpha;
		TweenAlpha.Begin(buttonBackground.gameObject,0.2f,alpha);
	}
}
