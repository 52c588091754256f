/*
 * BoxCollider2D trigger: Reset copies the collider bounds for the gizmo and makes it a trigger,
 * callbacks log entering objects and fire the inherited events, and gizmos optionally draw the
 * box.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class TriggerBox2D : Trigger2D
{
    [SerializeField] Vector3 _center = default;

    [SerializeField] Vector3 _size = default;

    [Space, SerializeField] bool _debug = default;

    [SerializeField] Color _debugColor = default;

    public List<GameObject> TriggeredObjects { get; private set; } = new List<GameObject>();

    public Bounds Bounds { get; private set; }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, so it needs a
    /// BoxCollider2D already on the object.
    /// </summary>
    void Reset()
    {
        _collider = GetComponent<BoxCollider2D>();

        Bounds = _collider.bounds;
        // Collider bounds are in world space, so the gizmo box stays where the object was at Reset
        // and does not follow later moves.
        _center = Bounds.center;
        _size = Bounds.size;

        _collider.isTrigger = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Each enter adds an entry, so an object that enters twice is listed twice.
        TriggeredObjects.Add(collision.gameObject);

        OnEnter.TryInvoke();
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // Fires each physics step for every collider still overlapping.
        OnStay.TryInvoke();
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Any exit empties the whole list, not just the leaving object.
        TriggeredObjects.Clear();

        OnExit.TryInvoke();
    }

    void OnDrawGizmos()
    {
        if (_debug)
        {
            Color originalColor = Gizmos.color;

            Gizmos.color = _debugColor;
            Gizmos.DrawWireCube(_center, _size);

            // The old colour is restored so later gizmo drawing keeps its own colour.
            Gizmos.color = originalColor;
        }
    }
}
