// NGUI replacement: UICheckbox, a toggle that a click flips; it fades its check sprite and raises onStateChange.
using System;
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public UISprite checkSprite;
    public bool startsChecked = true;
    public OnStateChange onStateChange;

    [NonSerialized] bool mChecked;
    [NonSerialized] bool mStarted;

    public bool isChecked
    {
        get { return mStarted ? mChecked : startsChecked; }
        set { Set(value); }
    }

    void Awake()
    {
        if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
    }

    // Start reports the starting state once, as NGUI does.
    void Start()
    {
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick() { if (enabled) isChecked = !isChecked; }

    void Set(bool state)
    {
        if (!mStarted)
        {
            // Before Start the state is only remembered; Start reports it.
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state) return;
        mChecked = state;
        if (checkSprite != null) TweenAlpha.Begin(checkSprite.gameObject, 0.15f, mChecked ? 1f : 0f);
        if (onStateChange != null) onStateChange(mChecked);
    }
}
