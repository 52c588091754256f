/*
 * With copies a Vector2, replacing each supplied component and keeping null ones, as v.With(y: 0).
 */
namespace UnityEngine
{
    public static class Vector2Extensions
    {
        public static Vector2 With(this Vector2 original, float? x = null, float? y = null)
        {
            return new Vector2(
                (x != null) ? x.Value : original.x,
                (y != null) ? y.Value : original.y
            );
        }
    }
}
