// Stand-in for the Unity engine: the built-in components, events, UI image and video player that the scripts call,
// written here from those calls. Nothing is drawn or heard; physics only moves bodies by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Components hold only the state the scripts set and read; Camera.main here skips Unity's
    /// check that the camera is enabled.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        /// <summary>
        /// Triggers stay set until SetBool clears them; Unity clears one when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying never returns to false here, while Unity's turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public int sortingOrder { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        /// <summary>
        /// Mass is taken as 1 here; Unity divides the force by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, default);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public override Bounds bounds => new Bounds(transform.position, new Vector3(size.x, size.y, 0f));
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting; the program keeps running, unlike a Unity player, which exits.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
    }

    public class DisallowMultipleComponent : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ToList().ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}

namespace UnityEngine.Video
{
    // Plays no clip: time runs on from Play() until the settable length, then loopPointReached is raised.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;

        public double time { get; private set; }
        public double length { get; set; }
        public bool isPlaying { get; private set; }

        public void Prepare() => prepareCompleted?.Invoke(this);

        public void Play() => isPlaying = true;

        private void Update()
        {
            if (isPlaying)
            {
                time += Time.deltaTime;
                if (time >= length)
                {
                    isPlaying = false;
                    loopPointReached?.Invoke(this);
                }
            }
        }
    }
}
