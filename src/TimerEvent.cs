/*
 * Invoke starts a coroutine that fires the Inspector event after _time seconds; each call starts
 * its own timer.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

public sealed class TimerEvent : MonoBehaviour
{
    [SerializeField] float _time = default;

    [SerializeField] UnityEvent _event = default;

    public void Invoke()
    {
        StartCoroutine(CoroutineUtils.WaitAndDo(
            _time,
            () => _event.TryInvoke()
        ));
    }
}
