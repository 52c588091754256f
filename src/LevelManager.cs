/*
 * Singleton that loads scenes asynchronously, but only names listed in scenes. Each load waits,
 * finds the entry, fires global then per-scene before events, runs LoadSceneAsync while updating
 * Progress, and then fires per-scene then global after events.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class LevelManager : MonoBehaviour
{

    private static LevelManager instance;
    public static LevelManager Instance => instance;

    [Header("Singleton")]
    [SerializeField] private bool dontDestroyOnLoad = false;

    [Space]
    [SerializeField] private SceneAndEvents[] scenes = default;

    [Header("Generic Events")]
    [SerializeField] private UnityEvent onBeforeSceneLoaded = default;
    [SerializeField] private UnityEvent onAfterSceneLoaded = default;

    private AsyncOperation operation = null;

    private bool changingScene = false;
    public bool IsLoading => changingScene;

    private float progress = 0f;
    public float Progress => progress;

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
    }

    private IEnumerator LoadAsynchronously(string name, float time = 0f, bool activeAfterLoad = true)
    {
        // WaitForSeconds uses scaled time, so the delay does not pass while timeScale is 0.
        yield return new WaitForSeconds(time);

        var beforeSceneLoadEvent = default(UnityEvent);
        var afterLoadEvent = default(UnityEvent);

        // A name missing from scenes leaves this empty, and the coroutine ends without loading or
        // firing any events.
        var sceneToLoad = System.Array.Find(scenes, scene => scene.Name == name)?.Name ?? string.Empty;

        foreach (var scene in scenes)
        {
            if (scene.Name.Equals(sceneToLoad))
            {
                sceneToLoad = name;
                beforeSceneLoadEvent = scene.BeforeSceneLoading;
                afterLoadEvent = scene.AfterSceneLoading;
                break;
            }
        }

        if (sceneToLoad != string.Empty)
        {
            // Set only here, after the delay, so Load calls made during the delay are not blocked.
            changingScene = true;

            onBeforeSceneLoaded.TryInvoke();
            beforeSceneLoadEvent.TryInvoke();

            operation = SceneManager.LoadSceneAsync(sceneToLoad);
            operation.allowSceneActivation = activeAfterLoad;

            // With allowSceneActivation false, isDone stays false until Active is called, so
            // IsLoading stays true.
            while (!operation.isDone)
            {
                // Unity reports async progress only up to 0.9 before activation, so dividing by
                // 0.9 maps it to 0..1; 0.45 gives 0.5.
                progress = Mathf.Clamp01(operation.progress / 0.9f);

                yield return null;
            }

            progress = 0f;
            changingScene = false;

            // These run only if this object survives the scene change, as with dontDestroyOnLoad.
            afterLoadEvent.TryInvoke();
            onAfterSceneLoaded.TryInvoke();
        }
    }

    public void Load(string name)
    {
        if (changingScene == false)
        {
            StartCoroutine(LoadAsynchronously(name));
        }
    }

    public void Load(string name, float time)
    {
        if (changingScene == false)
        {
            StartCoroutine(LoadAsynchronously(name, time));
        }
    }

    public void Load(string name, bool activeAfterLoad)
    {
        if (changingScene == false)
        {
            StartCoroutine(LoadAsynchronously(name, 0f, activeAfterLoad));
        }
    }

    public void Load(string name, float time, bool activeAfterLoad)
    {
        if (changingScene == false)
        {
            StartCoroutine(LoadAsynchronously(name, time, activeAfterLoad));
        }
    }

    /// <summary>
    /// Lets a held-back load finish, and needs an earlier Load that has reached LoadSceneAsync.
    /// </summary>
    public void Active()
    {
        operation.allowSceneActivation = true;
    }
}
