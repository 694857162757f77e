// NGUI replacement: the button scripts UIButtonColor, UIButton (isEnabled), UIButtonScale, UIButtonMessage and UIButtonTween, driven by UICamera's OnPress/OnClick messages.
using System;
using UnityEngine;
using AnimationOrTween;

// Shades its target's widget while pressed.
public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color pressed = new Color(0.75f, 0.75f, 0.75f, 1f);
    public float duration = 0.1f;

    [NonSerialized] protected Color mColor = Color.white;
    [NonSerialized] protected bool mStarted;

    void Start() { Init(); }

    protected void Init()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponentInChildren<UIWidget>();
        if (w != null) mColor = w.color;
    }

    protected virtual void OnDisable()
    {
        if (!mStarted || tweenTarget == null) return;
        TweenColor tc = tweenTarget.GetComponent<TweenColor>();
        if (tc != null) { tc.color = mColor; tc.enabled = false; }
    }

    public virtual void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Init();
        TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : mColor);
    }
}

// A button that can be switched off: isEnabled is its collider's state, and a disabled button shows disabledColor (greyed and half faded).
public class UIButton : UIButtonColor
{
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

    public bool isEnabled
    {
        get { Collider col = GetComponent<Collider>(); return col != null && col.enabled; }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col == null || col.enabled == value) return;
            col.enabled = value;
            UpdateColor(value, false);
        }
    }

    void OnEnable() { if (!isEnabled && GetComponent<Collider>() != null) UpdateColor(false, true); }

    public override void OnPress(bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        Init();
        Color c = shouldBeEnabled ? mColor : disabledColor;
        TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
        if (immediate) { tc.color = c; tc.enabled = false; }
    }
}

// Shrinks its target a little while pressed.
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 pressed = new Vector3(0.9f, 0.9f, 1f);
    public float duration = 0.1f;

    [NonSerialized] Vector3 mScale;
    [NonSerialized] bool mStarted;

    void Start() { Init(); }

    void Init()
    {
        if (mStarted) return;
        mStarted = true;
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnDisable()
    {
        if (!mStarted || tweenTarget == null) return;
        TweenScale ts = tweenTarget.GetComponent<TweenScale>();
        if (ts != null) { ts.scale = mScale; ts.enabled = false; }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        Init();
        TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale).method = UITweener.Method.EaseInOut;
    }
}

// Sends functionName (with this button's object as the argument) to target when its trigger happens.
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren = false;

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }
    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        if (includeChildren)
            foreach (Transform t in target.GetComponentsInChildren<Transform>())
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        else
            target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

// Plays the tweens of tweenTarget (those of its tweenGroup) when its trigger happens.
public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool includeChildren = false;

    void OnPress(bool isPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed))) Play(isPressed);
    }
    void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!go.activeInHierarchy) return;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        if (playDirection == Direction.Reverse) forward = !forward;
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (playDirection == Direction.Toggle) tw.Toggle(); else tw.Play(forward);
        }
    }
}
