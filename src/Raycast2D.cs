/*
 * Component holding two serialized transforms, firstPoint and secondPoint, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Raycast2D : MonoBehaviour
{
    [SerializeField] private Transform firstPoint = default;

    [SerializeField] private Transform secondPoint = default;
}
