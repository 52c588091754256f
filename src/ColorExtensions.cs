/*
 * Color.With returns a copy with only the given channels replaced, so red.With(a: 0.5f) is (1, 0,
 * 0, 0.5).
 */
using UnityEngine;

public static class ColorExtensions
{
    public static Color With(this Color original, float? r = null, float? g = null, float? b = null, float? a = null)
    {
        return new Color(r ?? original.r, g ?? original.g, b ?? original.b, a ?? original.a);
    }
}
