// NGUI replacement: UISlider, a 0..1 value (sliderValue) shown by scaling its foreground.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public enum Direction { Horizontal }

    public Transform foreground;
    public Direction direction = Direction.Horizontal;
    public Vector2 fullSize = Vector2.zero;
    public float rawValue = 1f;

    [NonSerialized] bool mInitDone;

    public float sliderValue { get { return rawValue; } set { Set(value, false); } }

    void Init()
    {
        mInitDone = true;
        // The foreground's starting scale is its full size.
        if (foreground != null && fullSize == Vector2.zero) fullSize = foreground.localScale;
    }

    void Start()
    {
        if (!mInitDone) Init();
        Set(rawValue, true);
    }

    /// <summary>
    /// Notifies no listener on change, unlike NGUI, which calls onValueChange and its event
    /// receiver.
    /// </summary>
    void Set(float input, bool force)
    {
        if (!mInitDone) Init();
        float val = Mathf.Clamp01(input);
        if (val < 0.001f) val = 0f;
        if (!force && rawValue == val) return;
        rawValue = val;
        if (foreground != null)
            foreground.localScale = direction == Direction.Horizontal ? new Vector3(fullSize.x * val, fullSize.y, 1f) : new Vector3(fullSize.x, fullSize.y * val, 1f);
    }
}
