// Stand-in for Unity's UI (UnityEngine.UI) and its events (UnityEngine.Events): texts, images and
// buttons whose clicks call the methods joined to them, as the inspector joins them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<(Object target, string method, object[] args)> calls = new List<(Object, string, object[])>();

        public void AddPersistentListener(Object target, string method, params object[] args)
        {
            calls.Add((target, method, args));
        }

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
                call.target.GetType().GetMethod(call.method, System.Array.ConvertAll(call.args, a => a.GetType())).Invoke(call.target, call.args);
        }

        // The same calls, with targets inside a copied object pointing into the copy.
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var copy = new UnityEvent();
            foreach (var call in calls)
                copy.calls.Add((map.TryGetValue(call.target, out Object t) ? t : call.target, call.method, call.args));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Image : Component
    {
        public Color color;
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        internal override void Remap(Dictionary<Object, Object> map)
        {
            base.Remap(map);
            onClick = onClick.Copy(map);
        }
    }
}
