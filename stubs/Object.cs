// A stand-in for the Unity engine, not the engine: objects, components and their hierarchy,
// written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        [NonSerialized] internal bool destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) =>
            a is null || b is null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Alive(Object o) => o is not null && !o.destroyed;

        /// <summary>Destroys the object with its children at the end of the frame, or t seconds later.</summary>
        public static void Destroy(GameObject obj, float t = 0f) => Engine.doomed.Add((obj, Time.time + t));

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// A live copy of the prefab's hierarchy, made of new components with the public fields
        /// copied; a reference into the prefab points at its copy. Awake runs once the copy is whole.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            Engine.loading++;
            GameObject clone = Copy(original, null, copies);
            foreach (var (from, to) in copies)
                if (from is Component)
                    CopyFields(from, to, copies);
            clone.transform.position = position;
            Engine.loading--;
            Engine.Awaken();
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the prefab's name, whereas Unity's Instantiate appends "(Clone)" to
            // it.
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            clone.SetActive(original.activeSelf);
            clone.transform.parent = parent;
            copies[original] = clone;
            foreach (Component c in original.components)
                copies[c] = c is Transform ? clone.transform : clone.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, clone.transform, copies);
            return clone;
        }

        // The engine's own components keep all their state; a script keeps its public fields.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && (field.IsPublic || type.Assembly == typeof(Object).Assembly))
                    {
                        object value = field.GetValue(from);
                        field.SetValue(to, value is Object o && copies.TryGetValue(o, out Object copy) ? copy : value);
                    }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        /// <summary>Only in this stand-in: a prefab gets no messages and no physics, and is not found.</summary>
        public bool isPrefab;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !destroyed && !transform.root.gameObject.isPrefab;

        /// <summary>
        /// Only the flag changes here; unlike Unity, no OnEnable or OnDisable is sent to the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A tag that no live object carries gives null here even if the tag was never defined;
        /// Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                Engine.unawake.Add(script);
                Engine.Awaken();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// This stub searches inactive children too, whereas Unity's default overloads skip
        /// components on inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : Component => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found)
                    return found;
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.Live && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => coroutine.done = true;
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (done || !routine.MoveNext())
            {
                done = true;
                return;
            }
            wait = routine.Current;
            frame = Engine.frameCount;
            until = wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        // Called after Update: null waits a frame, WaitForSeconds that much scaled time, a
        // Coroutine its end. A destroyed object's coroutines stop.
        internal void Resume()
        {
            // Only destruction of the owner stops a coroutine here; in Unity, deactivating the
            // owner's GameObject stops it too.
            if (owner == null)
                done = true;
            else if (wait is Coroutine other ? other.done : Engine.frameCount > frame && Time.time >= until)
                Step();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Position is the parent's position plus localPosition; scale and rotation don't move children.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition, eulerAngles;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// This stub matches a direct child's name only, whereas Unity's Find also takes a
        /// slash-separated path to deeper children.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    }
}
