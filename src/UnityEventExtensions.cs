/*
 * TryInvoke invokes the event only when it is not null.
 */
using UnityEngine.Events;

public static class UnityEventExtensions
{
    public static void TryInvoke(this UnityEvent original)
    {
        if (original != null)
            original.Invoke();
    }
}
