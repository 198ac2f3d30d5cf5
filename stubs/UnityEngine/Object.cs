// A plain stand-in for the Unity engine, not Unity: objects, components and transforms, with only the
// members that the game's scripts use, written from how they use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // A destroyed object equals null and converts to false, as in Unity
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Passing a component makes this cast throw in this stub, unlike Unity, which keeps that
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Loaded().SelectMany(go => go.components.OfType<T>()).ToArray();

        // Copies the object with its children and components; fields that point into the copied tree point at the copy
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy((GameObject)(Object)original, map);
            copy.name = original.name + "(Clone)";
            foreach (MonoBehaviour behaviour in map.Values.OfType<MonoBehaviour>())
                for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(behaviour) is Object value && map.TryGetValue(value, out Object mapped))
                            field.SetValue(behaviour, mapped);
            copy.transform.position = position;
            Engine.Awaken(copy);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType()) { active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                // MemberwiseClone copies every field, unlike Unity, where fields it does not
                // serialize start at their initial values in the copy.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                map[component] = copy.Add(clone);
            }
            foreach (Transform child in original.transform)
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                Add((Component)Activator.CreateInstance(type));
            Engine.roots.Add(this);
            Engine.Awaken(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        // Awake on first activation, OnEnable on each
        public void SetActive(bool value)
        {
            // Turning an object off calls no OnDisable in this stub, unlike Unity, which calls it
            // on each enabled script that stops being active.
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Awaken(this);
        }

        // An active object by name, in the loaded scene and the kept objects
        public static GameObject Find(string name) => Engine.Loaded().FirstOrDefault(go => go.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls no OnEnable or OnDisable in this stub, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // Runs at once up to the first yield
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
            return new Coroutine();
        }
    }

    public sealed class Coroutine { }

    public class ScriptableObject : Object { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount => children.Count;

        public Vector3 position
        {
            // Position adds up local positions through the parents and ignores their rotation and
            // scale, unlike Unity, which applies both.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent == null) Engine.roots.Remove(gameObject); else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) Engine.roots.Add(gameObject); else parent.children.Add(this);
            if (worldPositionStays) position = world;
        }

        // A direct child by name
        public Transform Find(string n) => children.FirstOrDefault(child => child.gameObject.name == n);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenu : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
