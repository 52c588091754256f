/*
 * With copies a Vector3, replacing each supplied component and keeping the original for null ones,
 * as v.With(z: 0).
 */
namespace UnityEngine
{
    public static class Vector3Extensions
    {
        public static Vector3 With(this Vector3 original, float? x = null, float? y = null, float? z = null)
        {
            return new Vector3(
                (x != null) ? x.Value : original.x,
                (y != null) ? y.Value : original.y,
                (z != null) ? z.Value : original.z
            );
        }
    }
}
