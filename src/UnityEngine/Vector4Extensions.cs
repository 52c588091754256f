/*
 * With copies a Vector4, replacing each supplied component and keeping the original for null ones,
 * e.g. v.With(w: 1) sets only w.
 */
namespace UnityEngine
{
    public static class Vector4Extensions
    {
        public static Vector4 With(this Vector4 original, float? x = null, float? y = null, float? z = null, float? w = null)
        {
            return new Vector4(
                (x != null) ? x.Value : original.x,
                (y != null) ? y.Value : original.y,
                (z != null) ? z.Value : original.z,
                (w != null) ? w.Value : original.w
            );
        }
    }
}
