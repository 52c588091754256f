/*
 * Serializable min and max pair, set in the Inspector with zero as the floor and read-only from
 * code.
 */
using NaughtyAttributes;
using UnityEngine;

[System.Serializable]
public class Limits
{
    [SerializeField, MinValue(0)] float min;

    [SerializeField, MinValue(0)] float max;

    public float Min => min;

    public float Max => max;
}
