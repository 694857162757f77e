// GoKit replacement: AbstractTween, Tween (one target over a duration) and TweenChain (tweens and delays in order).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub runs each tween once, with no loops, repeats or reversing, and offers only play,
/// destroy and an onComplete handler. GoKit's tweens can also pause, rewind, restart, reverse and
/// loop.
/// </summary>
public abstract class AbstractTween
{
    internal TweenState state = TweenState.Running;
    internal UpdateType updateType = UpdateType.Update;
    internal Action<AbstractTween> onCompleteHandler;

    public bool autoRemoveOnComplete = true;

    public void play() { if (state == TweenState.Paused) state = TweenState.Running; }

    // Stops for good without completing; a chain holding it skips it.
    public void destroy()
    {
        state = TweenState.Destroyed;
        Go.removeTween(this);
    }

    public void setOnCompleteHandler(Action<AbstractTween> onComplete) { onCompleteHandler = onComplete; }

    // Moves the tween on by dt seconds. Returns the unused part of dt once the tween is over (completed,
    // destroyed or its target gone), or -1 while it still runs or waits paused.
    internal abstract float Advance(float dt);

    internal abstract void KillWithTarget(object target);

    protected void Complete()
    {
        state = TweenState.Complete;
        if (onCompleteHandler == null) return;
        try { onCompleteHandler(this); }
        catch (Exception e) { Engine.Report(e); }
    }
}

public class Tween : AbstractTween
{
    readonly object target;
    readonly float duration;
    readonly Func<float, float> ease;
    readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
    readonly bool isFrom;
    float delayLeft, elapsed;
    bool prepared;

    public Tween(object target, float duration, TweenConfig config)
    {
        this.target = target;
        this.duration = Mathf.Max(0f, duration);
        ease = GoEase.Get(config.easeType);
        isFrom = config.isFrom;
        delayLeft = config.delay;
        updateType = config.updateType;
        onCompleteHandler = config.onCompleteHandler;
        foreach (AbstractTweenProperty p in config.properties)
        {
            if (p.Fits(target)) properties.Add(p);
            else UnityEngine.Debug.LogWarning("Go: " + p.GetType().Name + " cannot tween " + (target == null ? "null" : target.GetType().Name));
        }
    }

    bool TargetGone
    {
        get
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target == null || (!ReferenceEquals(o, null) && o == null);
        }
    }

    internal override float Advance(float dt)
    {
        if (state == TweenState.Complete || state == TweenState.Destroyed) return dt;
        if (TargetGone) { state = TweenState.Destroyed; return dt; }
        if (state != TweenState.Running) return -1f;
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f) return -1f;
            dt = -delayLeft;
            delayLeft = 0f;
        }
        if (!prepared)
        {
            prepared = true;
            foreach (AbstractTweenProperty p in properties) p.Prepare(target, isFrom);
        }
        elapsed += dt;
        if (elapsed < duration)
        {
            float k = ease(elapsed / duration);
            foreach (AbstractTweenProperty p in properties) p.Apply(k);
            return -1f;
        }
        foreach (AbstractTweenProperty p in properties) p.Apply(1f);
        Complete();
        return elapsed - duration;
    }

    internal override void KillWithTarget(object target)
    {
        if (ReferenceEquals(this.target, target)) destroy();
    }
}

// Runs its items one after another; time left over by one item goes to the next. A new chain is
// registered with Go but waits for play().
public class TweenChain : AbstractTween
{
    class Item { public AbstractTween tween; public float delay, waited; }
    readonly List<Item> items = new List<Item>();
    int current;

    public TweenChain()
    {
        state = TweenState.Paused;
        Go.addTween(this);
    }

    // The chain takes the tween over: Go no longer ticks it on its own.
    public TweenChain append(AbstractTween tween)
    {
        Go.removeTween(tween);
        tween.play();
        items.Add(new Item { tween = tween });
        return this;
    }

    public TweenChain appendDelay(float delay)
    {
        items.Add(new Item { delay = delay });
        return this;
    }

    internal override float Advance(float dt)
    {
        if (state == TweenState.Complete || state == TweenState.Destroyed) return dt;
        if (state != TweenState.Running) return -1f;
        while (current < items.Count)
        {
            Item item = items[current];
            if (item.tween != null)
            {
                float left = item.tween.Advance(dt);
                if (left < 0f) return -1f;
                dt = left;
            }
            else
            {
                item.waited += dt;
                if (item.waited < item.delay) return -1f;
                dt = item.waited - item.delay;
            }
            current++;
        }
        Complete();
        return dt;
    }

    internal override void KillWithTarget(object target)
    {
        foreach (Item item in items) if (item.tween != null) item.tween.KillWithTarget(target);
    }
}

/// <summary>
/// Only the delay, ease, update type, onComplete handler and the properties below are kept. GoKit's
/// config can also set iterations and loop type and add start and update handlers.
/// </summary>
public class TweenConfig
{
    internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
    internal float delay;
    internal EaseType easeType = EaseType.Linear;
    internal UpdateType updateType = UpdateType.Update;
    internal Action<AbstractTween> onCompleteHandler;
    internal bool isFrom;

    public TweenConfig position(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new PositionTweenProperty(endValue, isRelative, false)); }
    public TweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new PositionTweenProperty(endValue, isRelative, true)); }
    public TweenConfig rotation(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new RotationTweenProperty(endValue, isRelative, false)); }
    public TweenConfig scale(Vector3 endValue, bool isRelative = false) { return addTweenProperty(new ScaleTweenProperty(endValue, isRelative)); }
    public TweenConfig shake(Vector3 shakeMagnitude, ShakeType shakeType = ShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
    {
        return addTweenProperty(new ShakeTweenProperty(shakeMagnitude, shakeType, frameMod, useLocalProperties));
    }
    public TweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return addTweenProperty(new FloatTweenProperty(propertyName, endValue, isRelative)); }

    public TweenConfig addTweenProperty(AbstractTweenProperty tweenProp)
    {
        properties.Add(tweenProp);
        return this;
    }

    public TweenConfig setDelay(float seconds) { delay = seconds; return this; }
    public TweenConfig setEaseType(EaseType easeType) { this.easeType = easeType; return this; }
    public TweenConfig onComplete(Action<AbstractTween> onComplete) { onCompleteHandler = onComplete; return this; }
}
