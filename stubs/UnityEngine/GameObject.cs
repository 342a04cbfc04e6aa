// Stand-in for UnityEngine's GameObject: plain, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool IsAsset;
        internal bool KeepOnLoad;
        private bool _activeSelf = true;
        private Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = components.Contains(typeof(RectTransform));
            _transform = rect ? new RectTransform() : new Transform();
            _transform.Attach(this);
            Components.Add(_transform);
            Player.Register(this);
            foreach (var type in components)
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return ActiveChain && !IsAsset; } }
        internal bool ActiveChain { get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.ActiveChain); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            var before = Subtree().Where(g => g.activeInHierarchy).ToList();
            _activeSelf = value;
            if (value) { if (!Player.Deferred) Player.Activate(Subtree().ToList()); }
            else Player.Deactivate(before);
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in _transform.Children.ToList())
                foreach (var g in child.gameObject.Subtree()) yield return g;
        }

        internal void ReplaceTransform(Transform t)
        {
            t.Attach(this);
            foreach (var child in _transform.Children) { child.Parent = t; t.Children.Add(child); }
            t.Parent = _transform.Parent;
            if (t.Parent != null) t.Parent.Children[t.Parent.Children.IndexOf(_transform)] = t;
            t.localPosition = _transform.localPosition; t.localRotation = _transform.localRotation; t.localScale = _transform.localScale;
            Components[Components.IndexOf(_transform)] = t;
            _transform.Destroyed = true;
            _transform = t;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform)) ReplaceTransform(new RectTransform());
                return _transform;
            }
            // This stub never reads DisallowMultipleComponent, so a second copy of such a type is
            // added; Unity logs an error and returns null instead.
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            Components.Add(c);
            if (c is MonoBehaviour mb && !Player.Deferred && activeInHierarchy && !IsAsset) Player.Activate(new List<GameObject> { this }, mb);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.Destroyed); }
        public T[] GetComponents<T>() { return Components.Where(c => c is T && !c.Destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return InChildren(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        private IEnumerable<GameObject> InChildren(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            yield return this;
            foreach (var child in _transform.Children.ToList())
                foreach (var g in child.gameObject.InChildren(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (var b in Components.OfType<MonoBehaviour>().ToList())
                if (!b.Destroyed) found |= Player.Call(b, methodName, value == null ? null : new[] { value }, true);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in Player.RootObjects.Where(g => g.name == parts[0] && g.activeInHierarchy))
                {
                    var t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Player.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined gives null or an empty array in these two methods, unlike
        /// Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Player.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
