/*
 * Starts a fade on the FadeManager singleton with this object's own before and after events. The
 * local before event runs ahead of the manager's, and the local after event runs ahead of the
 * manager's, so a FadeManager must have run Awake first.
 */
using UnityEngine;
using UnityEngine.Events;

public class Fade : MonoBehaviour
{
    [SerializeField] private UnityEvent beforeIn = default;
    [SerializeField] private UnityEvent afterIn = default;

    [SerializeField] private UnityEvent beforeOut = default;
    [SerializeField] private UnityEvent afterOut = default;

    public void In(float fadeTime)
    {
        FadeManager.Instance.In(
            fadeTime,
            () => beforeIn.TryInvoke(), 
            () => afterIn.TryInvoke());
    }

    public void Out(float fadeTime)
    {
        FadeManager.Instance.Out(
            fadeTime,
            () => beforeOut.TryInvoke(),
            () => afterOut.TryInvoke());
    }
}
