// GoKit replacement: EaseType and the other GoKit enums, and the ease curves (Penner's equations on 0..1).
using System;
using UnityEngine;

public enum EaseType
{
    Linear,
    SineIn, SineOut, SineInOut,
    QuadIn, QuadOut, QuadInOut,
    CubicIn, CubicOut, CubicInOut,
    QuartIn, QuartOut, QuartInOut,
    QuintIn, QuintOut, QuintInOut,
    ExpoIn, ExpoOut, ExpoInOut,
    CircIn, CircOut, CircInOut,
    ElasticIn, ElasticOut, ElasticInOut,
    BackIn, BackOut, BackInOut,
    BounceIn, BounceOut, BounceInOut
}

public enum UpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }

[Flags]
public enum ShakeType { Position = 1, Scale = 2, Eulers = 4 }

public enum MaterialColorType { Color }

internal enum TweenState { Running, Paused, Complete, Destroyed }

// Each curve maps elapsed fraction t (0..1) to progress; 0 -> 0 and 1 -> 1, overshooting between for Elastic/Back.
internal static class GoEase
{
    const float BackS = 1.70158f;

    internal static Func<float, float> Get(EaseType type)
    {
        switch (type)
        {
            case EaseType.SineIn: return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.SineOut: return t => Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.SineInOut: return t => -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseType.QuadIn: return t => Pow(t, 2);
            case EaseType.QuadOut: return t => Out(Pow, t, 2);
            case EaseType.QuadInOut: return t => InOut(Pow, t, 2);
            case EaseType.CubicIn: return t => Pow(t, 3);
            case EaseType.CubicOut: return t => Out(Pow, t, 3);
            case EaseType.CubicInOut: return t => InOut(Pow, t, 3);
            case EaseType.QuartIn: return t => Pow(t, 4);
            case EaseType.QuartOut: return t => Out(Pow, t, 4);
            case EaseType.QuartInOut: return t => InOut(Pow, t, 4);
            case EaseType.QuintIn: return t => Pow(t, 5);
            case EaseType.QuintOut: return t => Out(Pow, t, 5);
            case EaseType.QuintInOut: return t => InOut(Pow, t, 5);
            case EaseType.ExpoIn: return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.ExpoOut: return t => t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.ExpoInOut:
                return t => t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f ? 0.5f * Mathf.Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (2f - Mathf.Pow(2f, -10f * (2f * t - 1f)));
            case EaseType.CircIn: return t => 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.CircOut: return t => Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case EaseType.CircInOut:
                return t => t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
            case EaseType.ElasticIn: return t => 1f - ElasticOut(1f - t);
            case EaseType.ElasticOut: return ElasticOut;
            case EaseType.ElasticInOut:
                return t => t <= 0f ? 0f : t >= 1f ? 1f : t < 0.5f
                    ? -0.5f * Mathf.Pow(2f, 10f * (2f * t - 1f)) * Mathf.Sin((2f * t - 1f - 0.1125f) * 2f * Mathf.PI / 0.45f)
                    : 0.5f * Mathf.Pow(2f, -10f * (2f * t - 1f)) * Mathf.Sin((2f * t - 1f - 0.1125f) * 2f * Mathf.PI / 0.45f) + 1f;
            case EaseType.BackIn: return t => t * t * ((BackS + 1f) * t - BackS);
            case EaseType.BackOut: return t => { float u = t - 1f; return u * u * ((BackS + 1f) * u + BackS) + 1f; };
            case EaseType.BackInOut:
                return t =>
                {
                    float s = BackS * 1.525f, u = 2f * t;
                    if (u < 1f) return 0.5f * u * u * ((s + 1f) * u - s);
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                };
            case EaseType.BounceIn: return t => 1f - BounceOut(1f - t);
            case EaseType.BounceOut: return BounceOut;
            case EaseType.BounceInOut: return t => t < 0.5f ? 0.5f * (1f - BounceOut(1f - 2f * t)) : 0.5f * BounceOut(2f * t - 1f) + 0.5f;
            default: return t => t;
        }
    }

    static float Pow(float t, int n) { return Mathf.Pow(t, n); }
    static float Out(Func<float, int, float> f, float t, int n) { return 1f - f(1f - t, n); }
    static float InOut(Func<float, int, float> f, float t, int n) { return t < 0.5f ? 0.5f * f(2f * t, n) : 1f - 0.5f * f(2f - 2f * t, n); }

    // Period 0.3 and amplitude 1, as GoKit's defaults.
    static float ElasticOut(float t)
    {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
    }

    static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
