// NGUI replacement: SpringPanel, which springs a panel's local position to a target over the frames (its clip rectangle moving the other way) and then calls onFinished.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    [NonSerialized] float mThreshold;
    [NonSerialized] float mLastRealTime;

    void OnEnable() { mLastRealTime = Time.realtimeSinceStartup; }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        float delta = Mathf.Clamp(now - mLastRealTime, 0f, 1f);
        mLastRealTime = now;

        Vector3 before = transform.localPosition;
        // Stops within half a percent of the distance it set out to cover.
        if (mThreshold == 0f) mThreshold = (target - before).magnitude * 0.005f;
        Vector3 after = before + (target - before) * (1f - Mathf.Exp(-strength * delta));
        bool done = false;
        if (mThreshold >= (after - target).magnitude)
        {
            after = target;
            enabled = false;
            done = true;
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
        if (done && onFinished != null) onFinished();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        if (!sp.enabled)
        {
            sp.mThreshold = 0f;
            sp.enabled = true;
        }
        return sp;
    }
}
