// Stand-in for the Unity player's loop (scenes, lifecycle, frames): plain, for running the game's scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour Owner, string Name, double Due)> Invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<AsyncOperation> PendingLoads = new List<AsyncOperation>();
        private static int _defer;
        private static double _fixedAccumulator;
        internal static string SceneName = "";

        public static bool QuitRequested { get; set; }
        internal static bool Deferred { get { return _defer > 0; } }

        public static IEnumerable<GameObject> RootObjects { get { return Live().Where(g => g.transform.parent == null).ToList(); } }
        internal static IEnumerable<GameObject> Live() { return Objects.Where(g => !g.Destroyed).ToList(); }
        internal static void Register(GameObject go) { Objects.Add(go); }
        internal static void Unregister(GameObject go) { Objects.Remove(go); }

        public static void RegisterScene(string sceneName, Action build) { Scenes[sceneName] = build; }

        public static void LoadScene(string sceneName)
        {
            if (!Scenes.TryGetValue(sceneName, out var build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            // The old roots are destroyed and the new scene is built inside this call, while
            // Unity's SceneManager.LoadScene finishes the load only in the next frame.
            foreach (var root in RootObjects.Where(g => !g.KeepOnLoad)) DestroyNow(root);
            SceneName = sceneName;
            Build(build);
        }

        public static void Build(Action build)
        {
            var before = new HashSet<GameObject>(Objects);
            _defer++;
            try { build(); }
            finally { _defer--; }
            if (_defer == 0) Activate(Objects.Where(g => !before.Contains(g)).ToList());
        }

        #region Lifecycle

        internal static void Activate(List<GameObject> gos, MonoBehaviour only = null)
        {
            foreach (var go in gos)
                foreach (var b in only != null ? new List<MonoBehaviour> { only } : go.Components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.Destroyed || !go.activeInHierarchy) continue;
                    if (!b.Awoken) { b.Awoken = true; Call(b, "Awake"); }
                    if (b.Enabled && !b.Live && !b.Destroyed && go.activeInHierarchy) { b.Live = true; Call(b, "OnEnable"); }
                }
        }

        internal static void Deactivate(List<GameObject> wereActive)
        {
            foreach (var go in wereActive.Where(g => !g.activeInHierarchy))
                foreach (var b in go.Components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(b, c => true);
                    if (b.Live) { b.Live = false; Call(b, "OnDisable"); }
                }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (Deferred || !b.Awoken || b.Destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.Enabled && !b.Live) { b.Live = true; Call(b, "OnEnable"); }
            else if (!b.Enabled && b.Live) { b.Live = false; Call(b, "OnDisable"); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return Methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by name (args null: none); false when the behaviour has none.</summary>
        internal static bool Call(MonoBehaviour b, string name, object[] args = null, bool optionalArgs = false)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            var count = m.GetParameters().Length;
            if (args != null && count == 0) args = null;
            if (args == null && count > 0) args = new object[count];
            try
            {
                if (m.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        private static List<MonoBehaviour> Running()
        {
            return Objects.Where(g => !g.Destroyed && g.activeInHierarchy)
                .SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Message(string name, object[] args = null)
        {
            foreach (var b in Running())
                if (!b.Destroyed && b.Enabled && b.Started && b.gameObject.activeInHierarchy && FindMethod(b.GetType(), name) != null)
                    Call(b, name, args);
        }

        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        private static void Broadcast(string name, object arg)
        {
            foreach (var b in Running())
                if (!b.Destroyed && b.Awoken && b.gameObject.activeInHierarchy) Call(b, name, new[] { arg });
        }

        #endregion

        #region Frame

        public static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (var op in PendingLoads.ToList()) op.TryActivate();
            foreach (var b in Running())
                if (!b.Destroyed && b.Awoken && !b.Started && b.Enabled && b.gameObject.activeInHierarchy)
                {
                    b.Started = true;
                    Call(b, "Start");
                }

            _fixedAccumulator += Time.FrameSeconds * Time.timeScale;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time.InFixedStep = true;
                Message("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.InFixedStep = false;
            }

            Message("Update");
            RunInvokes();
            foreach (var c in Coroutines.ToList()) if (!c.Done && Due(c)) Step(c);
            Animation.AdvanceAll(Time.deltaTime);
            Message("LateUpdate");
            GUI.Labels.Clear();
            // OnGUI runs once per frame here; Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            foreach (var b in Running())
                if (!b.Destroyed && b.Enabled && b.Started && b.gameObject.activeInHierarchy && FindMethod(b.GetType(), "OnGUI") != null)
                {
                    GUI.Current = b;
                    Call(b, "OnGUI");
                }
            GUI.Current = null;
            foreach (var c in Coroutines.ToList()) if (!c.Done && c.Wait is WaitForEndOfFrame && Alive(c)) Step(c);
            Coroutines.RemoveAll(c => c.Done);
            var queue = DestroyQueue.ToList();
            DestroyQueue.Clear();
            foreach (var o in queue) DestroyNow(o);
        }

        #endregion

        #region Coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { Owner = owner, Routine = routine };
            c.Stack.Push(routine);
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in Coroutines.Where(c => c.Owner == (object)owner && which(c))) c.Done = true;
        }

        private static bool Alive(Coroutine c)
        {
            if (c.Owner.Destroyed || !c.Owner.gameObject.activeInHierarchy) c.Done = true;
            return !c.Done;
        }

        private static bool Due(Coroutine c)
        {
            if (!Alive(c)) return false;
            switch (c.Wait)
            {
                case null: return c.Frame < Time.frameCount;
                case WaitForSeconds w: return c.Frame < Time.frameCount && Time.TimeExact >= c.Until - 1e-5;
                case Coroutine other: return other.Done;
                case AsyncOperation op: return op.isDone;
                // WaitForEndOfFrame also lands here and is resumed at the end of Frame instead;
                // any other unmatched YieldInstruction leaves its coroutine waiting for good,
                // unlike Unity, where WaitForFixedUpdate, for one, resumes after the physics step.
                default: return false;
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Stack.Count == 0) { c.Done = true; return; }
                var top = c.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Done = true; return; }
                if (!moved) { c.Stack.Pop(); continue; }
                var y = top.Current;
                c.Wait = y as YieldInstruction;
                c.Frame = Time.frameCount;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                if (y is Coroutine other && other.Done) continue;
                if (y is AsyncOperation op && op.isDone) continue;
                if (y is WaitForSeconds w) c.Until = Time.TimeExact + w.Seconds;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time) { Invokes.Add((owner, name, Time.TimeExact + time)); }
        internal static void CancelInvoke(MonoBehaviour owner, string name) { Invokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Name == name)); }
        internal static bool IsInvoking(MonoBehaviour owner, string name) { return Invokes.Any(i => i.Owner == (object)owner && (name == null || i.Name == name)); }

        private static void RunInvokes()
        {
            var due = Invokes.Where(i => i.Due <= Time.TimeExact + 1e-5).OrderBy(i => i.Due).ToList();
            Invokes.RemoveAll(i => due.Contains(i));
            foreach (var i in due)
                if (!i.Owner.Destroyed && !Call(i.Owner, i.Name))
                    Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Name + " couldn't be called.");
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.Destroyed || DestroyQueue.Contains(obj)) return;
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.IsAsset == true) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.Destroyed) return;
            if (obj is GameObject go)
            {
                var all = go.Subtree().ToList();
                foreach (var g in all)
                    foreach (var b in g.Components.OfType<MonoBehaviour>().ToList())
                    {
                        if (b.Live) { b.Live = false; Call(b, "OnDisable"); }
                        if (b.Awoken) Call(b, "OnDestroy");
                    }
                if (go.transform.Parent != null) go.transform.Parent.Children.Remove(go.transform);
                go.transform.Parent = null;
                foreach (var g in all)
                {
                    foreach (var c in g.Components) c.Destroyed = true;
                    g.Destroyed = true;
                    Unregister(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (c is MonoBehaviour b)
                {
                    if (b.Live) { b.Live = false; Call(b, "OnDisable"); }
                    if (b.Awoken) Call(b, "OnDestroy");
                }
                c.gameObject.Components.Remove(c);
                c.Destroyed = true;
            }
            else obj.Destroyed = true;
        }

        #endregion
    }
}
