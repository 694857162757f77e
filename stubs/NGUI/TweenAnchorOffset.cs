// Stand-in for the project's TweenAnchorOffset, which no file of src declares: a UITweener that moves the object's UIAnchor.relativeOffset.
using System;
using UnityEngine;

public class TweenAnchorOffset : UITweener
{
    public Vector2 from;
    public Vector2 to;
    [NonSerialized] Vector2 mOffset;

    // The UIAnchor's relative offset; without an anchor the tween keeps the value itself.
    public Vector2 offset
    {
        get { UIAnchor a = GetComponent<UIAnchor>(); return a != null ? a.relativeOffset : mOffset; }
        set { UIAnchor a = GetComponent<UIAnchor>(); if (a != null) a.relativeOffset = value; mOffset = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { offset = from + (to - from) * factor; }

    public static TweenAnchorOffset Begin(GameObject go, float duration, Vector2 offset)
    {
        TweenAnchorOffset comp = UITweener.Begin<TweenAnchorOffset>(go, duration);
        comp.from = comp.offset;
        comp.to = offset;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}
