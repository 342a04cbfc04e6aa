// Stand-in for UnityEngine.Events (UnityEvent, UnityEvent<T>, UnityAction): plain, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<(Object Target, MethodInfo Method, object[] Args)> _persistent = new List<(Object, MethodInfo, object[])>();

        // [host API] a listener as the inspector sets it: target, method and fixed arguments.
        public void AddPersistentListener(Object target, MethodInfo method, object[] args)
        {
            _persistent.Add((target, method, args ?? new object[0]));
        }

        public int GetPersistentEventCount() { return _persistent.Count; }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var (target, method, args) in _persistent.ToList())
            {
                if (target == null) continue;
                var count = method.GetParameters().Length;
                var call = args.Length > 0 || count == 0 ? args : count == (eventArgs?.Length ?? 0) ? eventArgs : new object[count];
                try { method.Invoke(target, call); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        internal UnityEventBase CloneFor(Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy._persistent = _persistent.Select(p => (remap(p.Target), p.Method, p.Args)).ToList();
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { _calls.Add(call); }
        public void RemoveListener(UnityAction call) { _calls.Remove(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var call in _calls.ToList()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { _calls.Remove(call); }
        public void RemoveAllListeners() { _calls.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var call in _calls.ToList()) call(arg0);
        }
    }
}
