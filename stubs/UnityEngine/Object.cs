// Stand-in for the Unity engine's object model (UnityEngine): game objects, their components and
// transform hierarchy, Instantiate, Destroy and DontDestroyOnLoad. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, == is not overloaded here, so a destroyed object never compares equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the object with its children and components; references inside the copy point
        // into the copy, as Unity's do.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // A component passed as original throws an InvalidCastException here, where Unity
            // copies its game object and returns the copied component.
            GameObject copy = Copy((GameObject)original, map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    c.Remap(map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType());
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components)
            {
                if (c is Transform)
                    continue;
                // The shallow clone shares any list or array a field holds with the original,
                // where Unity's copy gets its own.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Removed at the end of the frame; a second call does nothing more.
        public static void Destroy(Object obj)
        {
            // A component passed here marks its whole game object for removal, where Unity's
            // Destroy removes only that component.
            Player.destroyed.Add(((obj as Component)?.gameObject) ?? (GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (((target as Component)?.gameObject) ?? (GameObject)target).keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
            Player.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) { active = value; }

        public Component AddComponent(Type type)
        {
            // Awake waits for the next Player.Frame here, where Unity calls it inside AddComponent
            // on an active object.
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal virtual void Remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object copy))
                        f.SetValue(this, copy);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parent_;
            set => SetParent(value, true);
        }

        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition;
            set => localPosition = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position);
        }

        public Quaternion rotation
        {
            get => parent_ == null ? localRotation : parent_.rotation * localRotation;
            set => localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            if (parent_ != null)
                parent_.children.Remove(this);
            else
                Player.roots.Remove(gameObject);
            parent_ = p;
            if (p != null)
                p.children.Add(this);
            else
                Player.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = world_position;
                rotation = world_rotation;
            }
        }

        // Turns about the object's own axes.
        public void Rotate(float x, float y, float z)
        {
            localRotation = localRotation * Quaternion.Euler(x, y, z);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string n) => children.Find(c => c.name == n);

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = this; t != null; t = t.parent_)
                if (t.GetComponent<T>() is T found)
                    return found;
            return null;
        }
    }

    public class RectTransform : Transform
    {
    }
}
