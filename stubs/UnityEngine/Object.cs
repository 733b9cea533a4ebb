// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object
// tree, components, messages (Awake/Start/Update/OnDestroy found even when private or on a base
// class), SendMessage, Instantiate's deep clone, Destroy at the end of the frame, Invoke and
// coroutines. The frame loop that drives them is Player (Player.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && IsNull(this));
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Player.pendingDestroy.Add(obj);
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.dontDestroy = true;
        }
        public static Object Instantiate(Object original) => Clone.Copy(original, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Copy(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Copy(original, parent);
        public static T FindObjectOfType<T>() where T : Object => Player.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).FirstOrDefault();
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;
        internal bool dontDestroy;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset, bool rect = false)
        {
            this.name = name;
            isAsset = asset;
            var t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
            if (!asset) Player.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !isAsset && !destroyed;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            if (value && activeInHierarchy && InScene) Player.AwakeTree(this);
            if (!value) Player.StopCoroutinesIn(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (InScene && activeInHierarchy) Player.CallAwake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.components.OfType<T>());
            foreach (var c in t.children.ToList()) Collect(c, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default;
        }

        // Calls the named method on every MonoBehaviour of this object (private ones too), with
        // the argument when the method takes one.
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                var m = Player.FindMethod(mb.GetType(), methodName);
                if (m == null) continue;
                found = true;
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        // A name finds any active scene object of that name; "a/b" is a path from a root.
        public static GameObject Find(string name)
        {
            foreach (var root in Player.roots.ToList())
            {
                if (!root.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                    if (root.name != parts[0]) continue;
                    var t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    var hit = FindByName(root.transform, name);
                    if (hit != null) return hit;
                }
            }
            return null;
        }
        static GameObject FindByName(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.gameObject.name == name) return t.gameObject;
            foreach (var c in t.children)
            {
                var hit = FindByName(c, name);
                if (hit != null) return hit;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && go != null && go.activeInHierarchy;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float waitUntil;
        internal int yieldFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<(string method, float due, float rate)> invokes = new List<(string, float, float)>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Player.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Player.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.Where(c => c.methodName == methodName)) c.done = true;
            coroutines.RemoveAll(c => c.methodName == methodName);
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
}
