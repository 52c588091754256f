/*
 * Serializable width and height pair; ToVector2 returns Width as x and Height as y.
 */
using UnityEngine;

[System.Serializable]
public class Area
{
    public float Width;
    public float Height;

    public Area(float width, float height)
    {
        Width = width;
        Height = height;
    }

    public Vector2 ToVector2()
    {
        return new Vector2(Width, Height);
    }
}
