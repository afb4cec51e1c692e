// Stand-in for the Unity player loop (UnityEngine): scenes registered by name, and a frame that
// calls Awake, Start, Update and OnGUI on the components of active objects, then removes what
// was destroyed and loads a pending scene. The host drives it; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending_scene;

        // The OnGUI buttons drawn in the last frame, and the one the player presses in the next.
        public static readonly List<string> gui_labels = new List<string>();
        public static string gui_pressed;

        public static void Register(string scene, Action build) { scenes[scene] = build; }

        // Clears the scene but for the objects kept through loads (calling OnDestroy on what goes),
        // and builds the named one.
        public static void Load(string scene)
        {
            var gone = new List<MonoBehaviour>();
            foreach (GameObject g in roots.FindAll(g => !g.keep))
                Collect(g.transform, gone);
            foreach (MonoBehaviour b in gone)
                Call(b, "OnDestroy");
            roots.RemoveAll(g => !g.keep);
            Application.loadedLevelName = scene;
            scenes[scene]();
        }

        // The components of type T on active objects, parents before children.
        public static List<T> Active<T>() where T : class
        {
            var found = new List<T>();
            foreach (GameObject g in roots.ToArray())
                Collect(g.transform, found);
            return found;
        }

        static void Collect<T>(Transform t, List<T> found) where T : class
        {
            if (!t.gameObject.activeSelf)
                return;
            foreach (Component c in t.gameObject.components)
                if (c is T match)
                    found.Add(match);
            foreach (Transform child in t.children.ToArray())
                Collect(child, found);
        }

        public static void Frame()
        {
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            foreach (MonoBehaviour b in behaviours)
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours)
                Call(b, "Update");
            gui_labels.Clear();
            foreach (MonoBehaviour b in behaviours)
                Call(b, "OnGUI");
            gui_pressed = null;

            foreach (GameObject g in destroyed)
                if (g.transform.parent != null)
                    g.transform.parent.children.Remove(g.transform);
                else
                    roots.Remove(g);
            destroyed.Clear();
            Input.Clear();
            if (pending_scene != null)
            {
                string scene = pending_scene;
                pending_scene = null;
                Load(scene);
            }
        }

        static void Call(MonoBehaviour b, string message)
        {
            if (!b.gameObject.activeInHierarchy || destroyed.Contains(b.gameObject))
                return;
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
        }
    }
}
