// Replacement for the Mathfx easing helpers: t is clamped to 0..1.
using System;
using UnityEngine;

public static class Mathfx
{
    /// <summary>Eased at both ends.</summary>
    public static float Hermite(float start, float end, float value)
    {
        value = Math.Clamp(value, 0f, 1f);
        return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
    }

    /// <summary>Sine ease-out.</summary>
    public static float Sinerp(float start, float end, float value) => Mathf.Lerp(start, end, MathF.Sin(Math.Clamp(value, 0f, 1f) * MathF.PI * 0.5f));
}
