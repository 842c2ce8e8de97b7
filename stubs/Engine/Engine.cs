// Engine stand-in: the runtime that really runs the scripts. The frame loop (Awake, OnEnable, Start,
// FixedUpdate every 0.02 s, Update each 1/60 s of game time, coroutines, Invoke, LateUpdate, OnPreCull
// to the cameras' scripts, OnGUI, end of frame), Destroy and Instantiate, Find, messages by name, scene loading.
// Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTime;
        static string sceneToLoad;

        /// <summary>Builds a scene's objects by name; the player sets it.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Hooks of the other parts of the stand-in: input and UI before Update, physics in the fixed step.</summary>
        public static event Action BeforeUpdate, FixedStep, EndOfFrame;
        public static int Frame { get; private set; }
        public static string ActiveScene { get; private set; } = "";

        /// <summary>Makes a new object a prefab of a bundle: out of every scene, never awake, only copied by Instantiate.</summary>
        public static GameObject MakeAsset(GameObject g) { g.asset = true; roots.Remove(g); return g; }
        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) => roots.Remove(g);
        public static IEnumerable<GameObject> Roots => roots.Where(g => !g.destroyed).ToList();
        public static IEnumerable<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            void Walk(Transform t) { if (t.destroyed) return; all.Add(t.gameObject); foreach (var c in t.children.ToArray()) Walk(c); }
            foreach (var r in roots.ToArray()) Walk(r.transform);
            return all;
        }

        /// <summary>Finds a GameObject by name or path among active objects, or any object when includeInactive.</summary>
        public static GameObject Find(string path, bool includeInactive = false)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.TrimStart('/').Split('/');
            foreach (var g in rooted || parts.Length > 1 && includeInactive ? roots.ToArray() : AllObjects().ToArray())
            {
                if (g.destroyed || g.name != parts[0] || (!includeInactive && !g.activeInHierarchy)) continue;
                var t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && (includeInactive || t.gameObject.activeInHierarchy)) return t.gameObject;
            }
            return null;
        }

        // ---- life cycle ----
        internal static void Added(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>While a scene is built nothing wakes; then every active script wakes, as after Unity's scene load.</summary>
        public static bool Building;

        static void Wake(Component c)
        {
            if (c is not Behaviour b || c.destroyed || Building) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy && !b.destroyed) { b.onEnableCalled = true; Call(b, "OnEnable"); }
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (var c in g.GetComponentsInChildren<Component>(true).ToArray())
            {
                if (c.gameObject.activeInHierarchy != nowActive) continue;
                if (nowActive) Wake(c);
                else if (c is Behaviour b && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Call(b, "OnDisable");
                    if (b is MonoBehaviour m) StopAllCoroutines(m);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool on)
        {
            if (on) Wake(b);
            else if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
        }

        public static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            doomed.Add((obj, Time.time + delay));
        }

        public static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToArray()) DestroyComponent(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
                g.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
                if (b is MonoBehaviour m) { StopAllCoroutines(m); invokes.RemoveAll(i => ReferenceEquals(i.owner, m)); }
            }
            c.destroyed = true;
        }

        // ---- messages ----
        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a method by name on one component; a returned IEnumerator runs as a coroutine.</summary>
        public static bool Call(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object value = arg;
            if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, ps[0].ParameterType);
            try
            {
                var result = m.Invoke(c, ps.Length == 0 ? null : new[] { value });
                if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        internal static bool Send(GameObject g, string name, object arg, bool activeOnly)
        {
            bool any = false;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && (!activeOnly || ((Behaviour)c).isActiveAndEnabled)) any |= Call(c, name, arg);
            return any;
        }

        /// <summary>Sends a message to every active and enabled script (OnApplicationFocus, OnPreCull...).</summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (var b in behaviours.ToArray())
                if (b is MonoBehaviour && b.isActiveAndEnabled) Call(b, name, arg);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine(owner, routine) { startedFrame = Frame };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.waitingOn = null; co.atEndOfFrame = false;
            while (!co.done)
            {
                if (co.owner.destroyed) { Finish(co); return; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(co); return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && y is not CustomYieldInstruction) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                if (y is WaitForEndOfFrame) co.atEndOfFrame = true;
                return;
            }
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
                case Coroutine other: return other.done;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) Finish(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject g) return CloneTree(g, parent);
            if (original is Component c)
            {
                var copy = CloneTree(c.gameObject, parent);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            var o = (Object)MemberwiseCopy(original);
            return o;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCopy(object o) => memberwise.Invoke(o, null);

        static GameObject CloneTree(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject Make(GameObject src, Transform p)
            {
                var dst = new GameObject(src.name + (p == null || src == original ? "(Clone)" : ""), src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
                if (src != original) dst.name = src.name;
                dst.tag = src.tag;
                map[src] = dst;
                if (!src.activeSelf) dst.SetActive(false);
                if (p != null) dst.transform.SetParent(p, false);
                dst.transform.localPosition = src.transform.localPosition;
                dst.transform.localRotation = src.transform.localRotation;
                dst.transform.localScale = src.transform.localScale;
                if (src.transform is RectTransform rs) CopyFields(rs, dst.transform, typeof(RectTransform), null);
                map[src.transform] = dst.transform;
                foreach (var c in src.components.Skip(1))
                {
                    if (c.destroyed) continue;
                    var n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = dst;
                    map[c] = n;
                    pairs.Add((c, n));
                }
                foreach (var child in src.transform.children.ToArray()) Make(child.gameObject, dst.transform);
                return dst;
            }
            bool stays = original.activeSelf;
            var root = Make(original, parent);
            root.SetActive(false);
            if (parent == null) root.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    CopyFields(from, to, t, map);
                if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
                to.gameObject.components.Add(to);
                if (to is Behaviour b) behaviours.Add(b);
            }
            if (stays) root.SetActive(true);
            return root;
        }

        static void CopyFields(object from, object to, Type declaring, Dictionary<Object, Object> map)
        {
            foreach (var f in declaring.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (declaring == typeof(Behaviour) || declaring == typeof(MonoBehaviour) || declaring == typeof(Transform) && map != null) continue;
                f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (map == null || v == null) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is ICopyable c) return c.CopyWith(x => (Object)Remap(x, map));
            if (v is Array a && a.GetType().GetElementType() is Type et && !et.IsValueType)
            {
                var n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is Array va) return va.Clone();
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) n.Add(Remap(x, map));
                return n;
            }
            return v;
        }

        // ---- scenes ----
        public static void LoadScene(string name) => sceneToLoad = name;

        static void LoadPendingScene()
        {
            var name = sceneToLoad;
            sceneToLoad = null;
            foreach (var g in roots.ToArray()) if (!g.keptOnLoad) DestroyNow(g);
            coroutines.RemoveAll(c => c.owner.destroyed);
            ActiveScene = name;
            Debug.Log($"[scene] {name}");
            Building = true;
            SceneBuilder?.Invoke(name);
            Building = false;
            foreach (var b in behaviours.ToArray()) if (b.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>Loads the first scene at once (the player's start).</summary>
        public static void Start(string scene) { sceneToLoad = scene; LoadPendingScene(); }

        // ---- the frame ----
        public static void RunFrame()
        {
            Frame++;
            // Each frame, time advances by exactly 1/60 s and deltaTime stays 1/60, whatever time
            // really passes, whereas in Unity both follow the real clock.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            // As in Unity, scripts added in the last frame start before the physics step can call them.
            foreach (var b in behaviours.ToArray())
                if (!b.started && b.isActiveAndEnabled && b.awoken) { b.started = true; Call(b, "Start"); }
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                float t = Time.time; Time.time = fixedTime; Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in behaviours.ToArray()) if (b.isActiveAndEnabled && b.started) Call(b, "FixedUpdate");
                FixedStep?.Invoke();
                Time.time = t; Time.deltaTime = FrameTime;
            }
            BeforeUpdate?.Invoke();
            foreach (var b in behaviours.ToArray()) if (b.isActiveAndEnabled && b.started) Call(b, "Update");
            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.at - 1e-5f || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }
            foreach (var c in coroutines.ToArray())
                if (!c.done && !c.atEndOfFrame && c.startedFrame != Frame | c.waitingOn is not null && Ready(c)) Step(c);
            foreach (var b in behaviours.ToArray()) if (b.isActiveAndEnabled && b.started) Call(b, "LateUpdate");
            foreach (var b in behaviours.ToArray()) if (b is Camera && b.isActiveAndEnabled) Send(b.gameObject, "OnPreCull", null, true);
            foreach (var b in behaviours.ToArray()) if (b.isActiveAndEnabled && b.started) Call(b, "OnGUI");
            foreach (var c in coroutines.ToArray()) if (c.atEndOfFrame) Step(c);
            EndOfFrame?.Invoke();
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time + 1e-5f) { doomed.Remove(d); DestroyNow(d.obj); }
            if (sceneToLoad != null) LoadPendingScene();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) RunFrame();
        }

        /// <summary>Forgets every object and resets time (tests start each case clean).</summary>
        public static void Reset()
        {
            foreach (var g in roots.ToArray()) DestroyNow(g);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear();
            Time.time = 0; fixedTime = 0; Frame = 0; sceneToLoad = null; ActiveScene = "";
            Input.Release(Vector2.zero); Input.EndFrame();
        }
    }

    /// <summary>A field value that Instantiate copies for the clone, remapping the objects it refers to.</summary>
    public interface ICopyable { object CopyWith(Func<Object, Object> remap); }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static Action<string> Output = s => Console.WriteLine(s);
        public static void Log(object message) => Output(message?.ToString() ?? "Null");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        /// <summary>
        /// In this stub, LogError only prints the message with an "Error: " prefix through Output,
        /// which is standard output by default, whereas Unity records an error entry in its log.
        /// </summary>
        public static void LogError(object message) => Log("Error: " + message);
        /// <summary>
        /// Likewise, this stub prints "Exception: " and the exception's text as a plain line,
        /// whereas Unity records an exception entry.
        /// </summary>
        public static void LogException(Exception e) => Log("Exception: " + e);
    }
}
