// Stand-in for the Unity engine: the player loop, time, input and scene loading, written here from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    // The part of Unity's native player that a scene relies on: frames, messages, serialized fields and scenes.
    public static class Engine
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string Scene { get; internal set; } = "";

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
        internal static KeyCode[] held = new KeyCode[0];
        internal static KeyCode[] heldBefore = new KeyCode[0];
        internal static int frame;
        internal static double fixedElapsed;
        private static float frameTime = 0.02f;

        // The real time a frame takes, by default one physics step; setting it counts physics steps afresh from now.
        public static float FrameTime
        {
            get => frameTime;
            set
            {
                frameTime = value;
                fixedElapsed = Time.elapsed;
            }
        }

        // One frame with those keys held.
        public static void Step(params KeyCode[] keys)
        {
            heldBefore = held;
            held = keys;
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.elapsed += Time.deltaTime;

            Call("Start");
            // A physics step for each fixedDeltaTime of scaled time passed: none in some frames when frames are shorter.
            for (; fixedElapsed + Time.fixedDeltaTime <= Time.elapsed; fixedElapsed += Time.fixedDeltaTime)
            {
                Call("FixedUpdate");
                // Bodies only move by their velocity here, while Unity's Rigidbody2D also applies
                // gravity and resolves collisions; in this program Program.Physics adds gravity
                // for the dog.
                foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                {
                    var move = body.velocity * Time.fixedDeltaTime;
                    body.transform.position += new Vector3(move.x, move.y, 0f);
                }
            }
            Call("Update");
            foreach (var coroutine in Coroutines.ToArray())
            {
                if (Coroutines.Contains(coroutine) && coroutine.frame < frame && Time.elapsed >= coroutine.due)
                {
                    coroutine.Resume();
                }
            }
            Call("LateUpdate");
            foreach (var operation in Loads.ToArray())
            {
                operation.progress = 0.9f;
                if (operation.allowSceneActivation)
                {
                    Loads.Remove(operation);
                    SceneManagement.SceneManager.LoadScene(operation.scene);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }

        // Sets a serialized field by name, as loading a scene does.
        public static void Set(object target, string field, object value) =>
            Find(target.GetType(), type => type.GetField(field, Declared)).SetValue(target, value);

        private static void Call(string message)
        {
            foreach (var behaviour in Objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>().ToArray())
            {
                // Only activeSelf is checked, unlike Unity, which sends these messages only to
                // objects active in the hierarchy. Here a child of an inactive parent still gets
                // them.
                if (behaviour.destroyed || !behaviour.enabled || !behaviour.awoken || !behaviour.gameObject.activeSelf
                    || behaviour.started == (message == "Start"))
                {
                    continue;
                }
                behaviour.started = true;
                Send(behaviour, message);
            }
        }

        internal static void Awake(Component component)
        {
            if (!component.awoken && component.gameObject.activeSelf)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
        }

        // Calls a message by name, private ones included, as Unity does.
        internal static void Send(object target, string message, object value = null)
        {
            var method = Find(target.GetType(), type => type.GetMethod(message, Declared));
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException exception)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }
        }

        private static T Find<T>(Type type, Func<Type, T> find) where T : class
        {
            for (; type != null; type = type.BaseType)
            {
                if (find(type) is T member)
                {
                    return member;
                }
            }
            return null;
        }
    }

    public static class Time
    {
        internal static double elapsed;

        public static float time => (float)elapsed;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.heldBefore.Contains(key);

        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));
    }

    public class AsyncOperation
    {
        internal string scene;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads at once, destroying the old objects and building the new scene within the call,
        /// unlike Unity, where the load completes in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var gameObject in Engine.Objects.ToArray().Where(g => !g.Kept))
            {
                Object.Destroy(gameObject);
            }
            Engine.Scene = sceneName;
            if (Engine.Scenes.TryGetValue(sceneName, out var build))
            {
                build();
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation { scene = sceneName };
            Engine.Loads.Add(operation);
            return operation;
        }
    }
}
