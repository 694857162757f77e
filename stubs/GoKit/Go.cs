// GoKit replacement: Go, the static tween manager, its hidden driver that ticks live tweens, and the Transform shortcuts.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
    static readonly List<AbstractTween> tweens = new List<AbstractTween>();
    static GoDriver driver;

    public static Tween to(object target, float duration, TweenConfig config)
    {
        Tween tween = new Tween(target, duration, config);
        addTween(tween);
        return tween;
    }

    // Tweens from the config's values to the target's current ones.
    public static Tween from(object target, float duration, TweenConfig config)
    {
        config.isFrom = true;
        return to(target, duration, config);
    }

    // Takes the tween out of Go: it stops being ticked (its onComplete is not called).
    public static bool removeTween(AbstractTween tween)
    {
        return tween != null && tweens.Remove(tween);
    }

    // Destroys every live tween on exactly this object (also those inside live chains).
    public static void killAllTweensWithTarget(object target)
    {
        foreach (AbstractTween tween in tweens.ToArray()) tween.KillWithTarget(target);
    }

    internal static void addTween(AbstractTween tween)
    {
        EnsureDriver();
        if (!tweens.Contains(tween)) tweens.Add(tween);
    }

    // The driver lives on a hidden object kept across scene loads; finding it destroyed means the
    // world was reset, so the old tweens are dropped with it.
    static void EnsureDriver()
    {
        if (driver != null) return;
        if (!ReferenceEquals(driver, null)) tweens.Clear();
        GameObject go = new GameObject("Go");
        UnityEngine.Object.DontDestroyOnLoad(go);
        driver = go.AddComponent<GoDriver>();
    }

    internal static void Tick(UpdateType type, float dt)
    {
        foreach (AbstractTween tween in tweens.ToArray())
        {
            if (tween.updateType != type || !tweens.Contains(tween)) continue;
            if (tween.Advance(dt) >= 0f && (tween.autoRemoveOnComplete || tween.state == TweenState.Destroyed)) tweens.Remove(tween);
        }
    }
}

internal class GoDriver : MonoBehaviour
{
    float lastRealtime;

    void Awake() { lastRealtime = Time.realtimeSinceStartup; }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        float realDelta = now - lastRealtime;
        lastRealtime = now;
        Go.Tick(UpdateType.Update, Time.deltaTime);
        Go.Tick(UpdateType.TimeScaleIndependentUpdate, realDelta);
    }

    void LateUpdate() { Go.Tick(UpdateType.LateUpdate, Time.deltaTime); }
    void FixedUpdate() { Go.Tick(UpdateType.FixedUpdate, Time.deltaTime); }
}

public static class GoKitTweenExtensions
{
    public static Tween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new TweenConfig().position(endValue, isRelative));
    }

    public static Tween positionTo(this Transform self, float duration, Vector3 endValue, EaseType easeType, bool isRelative)
    {
        return Go.to(self, duration, new TweenConfig().position(endValue, isRelative).setEaseType(easeType));
    }

    public static Tween positionTo(this Transform self, float duration, Vector3 endValue, UpdateType updateType, EaseType easeType, bool isRelative)
    {
        TweenConfig config = new TweenConfig().position(endValue, isRelative).setEaseType(easeType);
        config.updateType = updateType;
        return Go.to(self, duration, config);
    }
}
