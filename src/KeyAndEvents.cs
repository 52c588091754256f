/*
 * Pairs a key with a one-shot press event and a continuous held event, exposed read-only for
 * EventKey to poll.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class KeyAndEvents
{
    [SerializeField] private KeyCode key;

    [SerializeField] private UnityEvent onKeyIsPressed = default;

    [SerializeField] private UnityEvent onContinuousKeyIsPressed = default;

    public KeyCode Key => key;
    public UnityEvent OnKeyIsPressed => onKeyIsPressed;
    public UnityEvent OnContinuousKeyIsPressed => onContinuousKeyIsPressed;
}
