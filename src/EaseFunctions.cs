/// <summary>
/// Signature for easing curves: four floats in, one float out.
/// </summary>
public delegate float EaseFunction(float t, float b, float c, float d);
