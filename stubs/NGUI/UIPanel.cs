// NGUI replacement: UIPanel, the panel of the widgets below it, with an alpha and a clip rectangle (clipRange: centre x, y and size z, w in the panel's space).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
    // The panel clips when its clip rectangle has a size.
    public bool isClipping { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

    // Has the widgets below find their panel anew (after they were moved in the hierarchy).
    public void Refresh()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.panel = null;
    }

    // How far content spanning min..max (panel space) must move to sit inside the clip rectangle, or to cover it when larger.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector2 half = new Vector2(Mathf.Max(0f, mClipRange.z * 0.5f - mClipSoftness.x), Mathf.Max(0f, mClipRange.w * 0.5f - mClipSoftness.y));
        return new Vector3(Constrain(min.x, max.x, mClipRange.x - half.x, mClipRange.x + half.x),
                           Constrain(min.y, max.y, mClipRange.y - half.y, mClipRange.y + half.y), 0f);
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (max - min > areaMax - areaMin)
        {
            // Larger content must cover the area.
            if (min > areaMin) return areaMin - min;
            if (max < areaMax) return areaMax - max;
            return 0f;
        }
        if (min < areaMin) return areaMin - min;
        if (max > areaMax) return areaMax - max;
        return 0f;
    }

    // The nearest panel at or above the transform; with createIfMissing, one is added to the top of the hierarchy when none is found.
    public static UIPanel Find(Transform trans, bool createIfMissing)
    {
        Transform top = trans;
        for (Transform t = trans; t != null; t = t.parent)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null) return p;
            top = t;
        }
        if (createIfMissing && top != null) return top.gameObject.AddComponent<UIPanel>();
        return null;
    }
}
