// Stand-in for UnityEngine's Object: plain, for running the game's scripts without Unity.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _instanceId = ++_nextId;
        [NonSerialized] internal bool Destroyed;
        [NonSerialized] private string _name = "";

        public virtual string name { get { return _name; } set { _name = value; } }

        public int GetInstanceID() { return _instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return _instanceId; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Destroyed, bNull = b is null || b.Destroyed;
            if (a is null || b is null) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.Destroyed; }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        public static void Destroy(Object obj) { Player.QueueDestroy(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Player.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // The flag goes on the root of the target's hierarchy, so a child target keeps its
            // whole hierarchy; Unity applies DontDestroyOnLoad only to root GameObjects and logs a
            // warning for a child.
            if (go != null) go.transform.root.gameObject.KeepOnLoad = true;
        }
    }
}
