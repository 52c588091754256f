/*
 * Each frame, checks every configured key: a new press fires its one-shot event and holding fires
 * its continuous event, so on the frame of the press both fire.
 */
using UnityEngine;

public class EventKey : MonoBehaviour
{
    [SerializeField] private KeyAndEvents[] keysAndEvents = default;

    private void Update()
    {
        foreach (var keyAndEvent in keysAndEvents)
        {
            if (Input.GetKeyDown(keyAndEvent.Key))
            {
                keyAndEvent.OnKeyIsPressed.TryInvoke();
            }
            if (Input.GetKey(keyAndEvent.Key))
            {
                keyAndEvent.OnContinuousKeyIsPressed.TryInvoke();
            }
        }
    }

    /// <summary>
    /// A nonzero value enables the component and zero disables it, which stops the key checks.
    /// </summary>
    public void IsEnabled(int enabled)
    {
        this.enabled = enabled != 0;
    }

}
