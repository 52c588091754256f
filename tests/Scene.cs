using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds objects as a scene does: serialized fields are set before Awake.
static class Scene
{
    /// <summary>
    /// Shared by every test, so each test clears it before recording.
    /// </summary>
    public static string log;

    // An event that writes its text to the log.
    public static UnityEvent Logs(string text)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(() => log += text + " ");
        return unityEvent;
    }

    public static void New()
    {
        SceneManager.LoadScene("Test");
        Time.timeScale = 1f;
        Engine.FrameTime = Time.fixedDeltaTime;
    }

    public static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component
    {
        // While inactive, Awake waits until the fields are set and the object is switched back on.
        gameObject.SetActive(false);
        var component = gameObject.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            Engine.Set(component, field, value);
        }
        gameObject.SetActive(true);
        return component;
    }

    /// <summary>
    /// Reads only non-public instance fields; any other name makes GetField return null and
    /// GetValue throw.
    /// </summary>
    public static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    public static void Steps(int frames, params KeyCode[] keys)
    {
        for (var i = 0; i < frames; i++)
        {
            Engine.Step(keys);
        }
    }
}
