/*
 * Base component holding Inspector UnityEvents for 2D trigger enter, stay and exit, exposed
 * read-only, plus a collider field for subclasses to set.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

public class Trigger2D : MonoBehaviour
{
    protected Collider2D _collider;

    [SerializeField] UnityEvent _onEnter = new UnityEvent();

    [SerializeField] UnityEvent _onStay = new UnityEvent();

    [SerializeField] UnityEvent _onExit = new UnityEvent();
    public UnityEvent OnEnter => _onEnter;

    public UnityEvent OnStay => _onStay;

    public UnityEvent OnExit => _onExit;
}
