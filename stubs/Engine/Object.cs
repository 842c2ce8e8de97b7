// Engine stand-in (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour and the attributes
// the scripts carry. Written for this project from the scripts' calls; it really runs them (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int id = nextId++;
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Here the root of the object's hierarchy is kept even when a child is passed, whereas
        /// Unity keeps only root objects and warns when given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        /// <summary>
        /// worldPositionStays is ignored in this stub, so the copy is placed wherever Engine.Clone
        /// leaves it, whereas Unity keeps the copy's world position when the flag is true.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            T copy = (T)Engine.Clone(original, parent);
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Engine.Clone(original, null);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Engine.Clone(original, parent);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.AllObjects()
            .Where(g => g.activeInHierarchy)
            .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(type.IsInstanceOfType).Cast<Object>())
            .ToArray();
    }

    /// <summary>
    /// The required types are dropped in this stub, so adding a component adds nothing else, unlike
    /// Unity, which also adds the required components.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad, asset;
        bool active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            var t = types != null && types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.AddRoot(this);
            foreach (var type in types ?? new Type[0])
                if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (activeInHierarchy != was) Engine.ActivationChanged(this, !was);
        }

        /// <summary>
        /// An undefined tag just gives false here, whereas Unity logs an error for a tag that is
        /// not defined in its tag settings.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform) return transform;
                var rt = new RectTransform();
                rt.gameObject = this;
                transform.MoveTo(rt);
                components[0] = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
            GetComponentsInChildren<Component>(includeInactive).Where(type.IsInstanceOfType).ToArray();
        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children.ToArray()) Collect(child, includeInactive, found);
        }

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (!Engine.Send(this, method, value, false) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {method} has no receiver on {name}");
        }

        public static GameObject Find(string name) => Engine.Find(name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// An undefined tag gives an empty array here, whereas Unity throws for a tag that is not
        /// defined in its tag settings.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject { get => gameObjectField; internal set => gameObjectField = value; }
        public virtual Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string method) => gameObject.SendMessage(method);
        public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);
        public void SendMessage(string method, object value, SendMessageOptions o) => gameObject.SendMessage(method, value, o);
        public void SendMessage(string method, SendMessageOptions o) => gameObject.SendMessage(method, o);
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        internal bool awoken, started, onEnableCalled;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (awoken && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled => enabledField && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string method) => StartCoroutine(method, null);
        public Coroutine StartCoroutine(string method, object value)
        {
            var m = Engine.FindMethod(GetType(), method);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
        public void Invoke(string method, float time) => Engine.Invoke(this, method, time);
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { public readonly float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal bool done, atEndOfFrame;
        internal int startedFrame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }
}
