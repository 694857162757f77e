// GoKit replacement: the tween properties (position, rotation, scale, shake, float by reflection, material colour).
using System;
using System.Reflection;
using UnityEngine;

// One animated value of a tween. Prepare reads the start value from the target when the tween begins
// (after its delay); Apply sets the value for eased progress k (0 = start, 1 = end).
public abstract class AbstractTweenProperty
{
    protected readonly bool isRelative;
    protected AbstractTweenProperty(bool isRelative) { this.isRelative = isRelative; }
    internal abstract bool Fits(object target);
    internal abstract void Prepare(object target, bool isFrom);
    internal abstract void Apply(float k);
}

// Start and end vectors shared by the Transform properties; a from-tween swaps them.
internal abstract class Vector3TweenProperty : AbstractTweenProperty
{
    readonly Vector3 value;
    protected Transform transform;
    protected Vector3 start, end;
    protected Vector3TweenProperty(Vector3 value, bool isRelative) : base(isRelative) { this.value = value; }
    internal override bool Fits(object target) { return target is Transform; }
    protected abstract Vector3 Current { get; }
    protected abstract void Set(Vector3 v);
    internal override void Prepare(object target, bool isFrom)
    {
        transform = (Transform)target;
        start = Current;
        end = isRelative ? start + value : value;
        if (isFrom) { Vector3 s = start; start = end; end = s; }
    }
    internal override void Apply(float k) { Set(start + (end - start) * k); }
}

internal sealed class PositionTweenProperty : Vector3TweenProperty
{
    readonly bool local;
    public PositionTweenProperty(Vector3 endValue, bool isRelative, bool useLocalPosition) : base(endValue, isRelative) { local = useLocalPosition; }
    protected override Vector3 Current { get { return local ? transform.localPosition : transform.position; } }
    protected override void Set(Vector3 v) { if (local) transform.localPosition = v; else transform.position = v; }
}

// Interpolates Euler angles and sets the rotation from them, so a relative 359 turns almost a full circle.
internal sealed class RotationTweenProperty : Vector3TweenProperty
{
    readonly bool local;
    public RotationTweenProperty(Vector3 endValue, bool isRelative, bool useLocalRotation) : base(endValue, isRelative) { local = useLocalRotation; }
    protected override Vector3 Current { get { return local ? transform.localEulerAngles : transform.eulerAngles; } }
    protected override void Set(Vector3 v) { if (local) transform.localRotation = Quaternion.Euler(v); else transform.rotation = Quaternion.Euler(v); }
}

internal sealed class ScaleTweenProperty : Vector3TweenProperty
{
    public ScaleTweenProperty(Vector3 endValue, bool isRelative) : base(endValue, isRelative) { }
    protected override Vector3 Current { get { return transform.localScale; } }
    protected override void Set(Vector3 v) { transform.localScale = v; }
}

// Random offsets around the start values, scaled by the magnitude and shrinking to none as the tween
// ends (1 - eased progress); only every frameMod-th tick moves. The end restores the start values.
internal sealed class ShakeTweenProperty : AbstractTweenProperty
{
    readonly Vector3 magnitude;
    readonly ShakeType type;
    readonly int frameMod;
    readonly bool local;
    Transform transform;
    Vector3 position, scale, eulers;
    int ticks;

    public ShakeTweenProperty(Vector3 magnitude, ShakeType type, int frameMod, bool useLocalProperties) : base(false)
    {
        this.magnitude = magnitude; this.type = type; this.frameMod = Math.Max(1, frameMod); local = useLocalProperties;
    }
    internal override bool Fits(object target) { return target is Transform; }
    internal override void Prepare(object target, bool isFrom)
    {
        transform = (Transform)target;
        position = local ? transform.localPosition : transform.position;
        scale = transform.localScale;
        eulers = local ? transform.localEulerAngles : transform.eulerAngles;
    }
    internal override void Apply(float k)
    {
        float falloff = 1f - k;
        if (k < 1f && ticks++ % frameMod != 0) return;
        if ((type & ShakeType.Position) != 0)
        {
            Vector3 p = position + Offset(falloff);
            if (local) transform.localPosition = p; else transform.position = p;
        }
        if ((type & ShakeType.Scale) != 0) transform.localScale = scale + Offset(falloff);
        if ((type & ShakeType.Eulers) != 0)
        {
            Quaternion r = Quaternion.Euler(eulers + Offset(falloff));
            if (local) transform.localRotation = r; else transform.rotation = r;
        }
    }
    Vector3 Offset(float falloff)
    {
        if (falloff <= 0f) return Vector3.zero;
        return new Vector3(UnityEngine.Random.Range(-1f, 1f) * magnitude.x, UnityEngine.Random.Range(-1f, 1f) * magnitude.y, UnityEngine.Random.Range(-1f, 1f) * magnitude.z) * falloff;
    }
}

// A float field or property of any object, found by name (public or not) through reflection.
internal sealed class FloatTweenProperty : AbstractTweenProperty
{
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
    readonly string name;
    readonly float value;
    object target;
    FieldInfo field;
    PropertyInfo property;
    float start, end;

    public FloatTweenProperty(string propertyName, float endValue, bool isRelative) : base(isRelative) { name = propertyName; value = endValue; }

    /// <summary>
    /// The search goes up the base types and accepts fields as well as non-public members. GoKit's
    /// float property looks up only a public property by name.
    /// </summary>
    internal override bool Fits(object target)
    {
        if (target == null) return false;
        for (Type t = target.GetType(); t != null && field == null && property == null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
            if (f != null && f.FieldType == typeof(float)) field = f;
            PropertyInfo p = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
            if (p != null && p.PropertyType == typeof(float) && p.CanRead && p.CanWrite) property = p;
        }
        return field != null || property != null;
    }
    internal override void Prepare(object target, bool isFrom)
    {
        this.target = target;
        start = field != null ? (float)field.GetValue(target) : (float)property.GetValue(target, null);
        end = isRelative ? start + value : value;
        if (isFrom) { float s = start; start = end; end = s; }
    }
    internal override void Apply(float k)
    {
        float v = start + (end - start) * k;
        if (field != null) field.SetValue(target, v); else property.SetValue(target, v, null);
    }
}

public class MaterialColorTweenProperty : AbstractTweenProperty
{
    readonly Color value;
    Material material;
    Color start, end;

    /// <summary>
    /// This stub ignores colorName and always tweens Material.color, where GoKit uses the name to
    /// choose which shader colour of the material to tween.
    /// </summary>
    public MaterialColorTweenProperty(Color endValue, MaterialColorType colorName = MaterialColorType.Color, bool isRelative = false) : base(isRelative)
    {
        value = endValue;
    }
    internal override bool Fits(object target) { return target is Material; }
    internal override void Prepare(object target, bool isFrom)
    {
        material = (Material)target;
        start = material.color;
        end = isRelative ? start + value : value;
        if (isFrom) { Color s = start; start = end; end = s; }
    }
    internal override void Apply(float k) { material.color = start + (end - start) * k; }
}
