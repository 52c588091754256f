/*
 * Wraps a VideoPlayer: Awake subscribes to its prepare-completed and end events, optionally starts
 * playback once prepared and relays both to Inspector events.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

public class Video : MonoBehaviour
{
    [Space, SerializeField] VideoPlayer videoPlayer = default;

    [Space, SerializeField] bool playAfterPrepareCompleted = true;

    [Space, SerializeField] UnityEvent onPrepareCompleted = new UnityEvent();

    [SerializeField] UnityEvent onStop = new UnityEvent();

    void Reset()
    {
        // Fills the reference in the editor when the component is added, if a VideoPlayer sits on
        // the same object.
        videoPlayer = GetComponent<VideoPlayer>();
    }

    void Awake()
    {
        // Handlers are attached in Awake, so a Prepare finishing before Awake would go unseen.
        videoPlayer.prepareCompleted += vp => 
        {
            if (playAfterPrepareCompleted)
            {
                vp.Play();
            }

            onPrepareCompleted.TryInvoke();
        };

        // loopPointReached fires at the end of the clip, and again on each pass when looping.
        videoPlayer.loopPointReached += vp => 
        {
            onStop.TryInvoke();
        };
    }
}
