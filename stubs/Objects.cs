// Stand-in for the Unity engine: objects, components and coroutines, written here from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Engine lists live objects and pending coroutines; Destroy and the lifecycle calls act on
    /// them at once rather than at the end of a frame as Unity does.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        private static bool Live(Object obj) => !(obj is null) && !obj.destroyed;

        public static bool operator ==(Object a, Object b) => Live(a) ? ReferenceEquals(a, b) : !Live(b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => Live(obj);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies only the object's own components, shallowly, and no child objects, ignoring
        /// rotation; Unity clones the whole hierarchy with its serialized fields.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            clone.transform.position = position;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                clone.components.Add(component.CopyTo(clone));
            }
            clone.components.ForEach(Engine.Awake);
            return clone;
        }

        /// <summary>
        /// Destroying a component only marks it and leaves it on its object, and no OnDestroy is
        /// sent; Unity removes it at frame end.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Engine.Objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
                Engine.Coroutines.RemoveAll(c => c.owner.destroyed);
            }
        }

        /// <summary>
        /// Accepts only a GameObject here; Unity also takes a component and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        internal bool Kept => kept || (transform.parent is Transform parent && parent.gameObject.Kept);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Only this object's activeSelf changes; children of an inactive object still count as
        /// active here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            activeSelf = value;
            foreach (var component in components.ToArray())
            {
                if (value)
                {
                    Engine.Awake(component);
                }
                else if (component is Behaviour behaviour && behaviour.enabled && behaviour.awoken)
                {
                    Engine.Send(behaviour, "OnDisable");
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 worldPosition;

        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var offset = value - worldPosition;
                worldPosition = value;
                children.ForEach(child => child.position += offset);
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                var disabling = isEnabled && !value && awoken && gameObject.activeSelf;
                isEnabled = value;
                if (disabling)
                {
                    Engine.Send(this, "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Resume();
            return coroutine;
        }

        public void StopAllCoroutines() => Engine.Coroutines.RemoveAll(c => ReferenceEquals(c.owner, this));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double due;

        // Runs the routine up to its next yield; it waits a frame, or until Time.time has advanced by a WaitForSeconds.
        internal void Resume()
        {
            Engine.Coroutines.Remove(this);
            if (routine.MoveNext())
            {
                frame = Engine.frame;
                due = Time.elapsed + ((routine.Current as WaitForSeconds)?.seconds ?? 0f);
                Engine.Coroutines.Add(this);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
