// NGUI replacement: SpringPanel, which springs a panel's local position to a target over the frames (its clip rectangle moving the other way) and stops on it.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    // Within this distance of the target (a pixel on a UI panel) the panel stops on it.
    const float SnapDistance = 1f;

    [NonSerialized] float mLastRealTime;

    void OnEnable() { mLastRealTime = Time.realtimeSinceStartup; }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        float delta = Mathf.Clamp(now - mLastRealTime, 0f, 1f);
        mLastRealTime = now;

        Vector3 before = transform.localPosition;
        Vector3 after = before + (target - before) * (1f - Mathf.Exp(-strength * delta));
        if ((after - target).magnitude <= SnapDistance)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;

        UIPanel p = GetComponent<UIPanel>();
        if (p != null)
        {
            Vector3 offset = after - before;
            Vector4 cr = p.clipRange;
            cr.x -= offset.x;
            cr.y -= offset.y;
            p.clipRange = cr;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
