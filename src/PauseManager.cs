/*
 * Singleton that toggles pause on P or Space. Pause saves the time scale, sets it to 0, shows the
 * canvas and fires onPause, while Resume restores the scale, hides the canvas and fires onResume;
 * isPaused stops either from running twice.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

[DisallowMultipleComponent]
public class PauseManager : MonoBehaviour
{
    private static PauseManager instance;
    public static PauseManager Instance => instance;

    [Header("Singleton")]
    [SerializeField] private bool dontDestroyOnLoad = false;

    [Space]
    [SerializeField, Required] private GameObject canvas = default;

    [Space]
    [SerializeField] private UnityEvent onPause = default;
    [SerializeField] private UnityEvent onResume = default;

    private bool isPaused = false;
    public bool IsPaused => isPaused;

    private float oldTimeScale;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            if (dontDestroyOnLoad)
            {
                transform.SetParent(null);

                DontDestroyOnLoad(gameObject);
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // The canvas starts hidden, even on a duplicate that is being destroyed.
        canvas.SetActive(false);
    }

    private void Update()
    {
        // Update still runs at timeScale 0, so the same keys can also unpause.
        if (Input.GetKeyDown("p") || Input.GetKeyDown(KeyCode.Space))
        {
            if (isPaused)
                Resume();
            else
                Pause();
        }
    }

    public void Pause()
    {
        if (isPaused == false)
        {
            // Saved so that Resume returns to the scale in use before the pause, not to 1.
            oldTimeScale = Time.timeScale;

            Time.timeScale = 0f;

            canvas.SetActive(true);
            onPause.TryInvoke();

            isPaused = true;
        }
    }

    public void Resume()
    {
        if (isPaused)
        {
            Time.timeScale = oldTimeScale;

            canvas.SetActive(false);
            onResume.TryInvoke();

            isPaused = false;
        }
    }
}
