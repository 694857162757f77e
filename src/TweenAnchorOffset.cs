/*
 * A UITweener that slides its object by tweening the relativeOffset of the object's UIAnchor (a
 * fraction of the screen size) from its current value to the one given to Begin; the inventory
 * panel slides in and out on it.
 */
using UnityEngine;

public class TweenAnchorOffset : UITweener
{
    public Vector2 from;
    public Vector2 to;

    public Vector2 offset
    {
        get { return GetComponent<UIAnchor>().relativeOffset; }
        set { GetComponent<UIAnchor>().relativeOffset = value; }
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
