// Stand-in for the Unity player's main loop (not a Unity API): the scene's root objects, the
// fixed-step frame (Start, Update, Invoke, coroutines, tweens, end-of-frame Destroy), scene
// loading and OnApplicationPause. The host and the tests drive it with Frame / Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static float FixedStep = 1f / 30;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<SceneManagement.SceneLoad> loads = new List<SceneManagement.SceneLoad>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Roots => roots.ToList();

        // Private and base-class methods count, as in Unity's messages.
        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(name + " of " + mb.GetType().Name + ": " + e.InnerException); }
        }

        internal static void CallAwake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) CallAwake(c);
            foreach (var t in go.transform.children.ToList()) AwakeTree(t.gameObject);
        }

        internal static void StopCoroutinesIn(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>()) mb.StopAllCoroutines();
            foreach (var t in go.transform.children) StopCoroutinesIn(t.gameObject);
        }

        static List<MonoBehaviour> Behaviours() => roots.ToList().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToList();

        // One frame of FixedStep game time (scaled by Time.timeScale).
        public static void Frame()
        {
            Time.unscaledDeltaTime = FixedStep;
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FixedStep;
            Time.frameCount++;

            SceneManagement.SceneManager.Step();
            foreach (var mb in Behaviours().Where(b => !b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (var mb in Behaviours().Where(b => b.started && b.isActiveAndEnabled && !b.destroyed))
                Call(mb, "Update");
            foreach (var mb in Behaviours()) RunInvokes(mb);
            foreach (var mb in Behaviours()) RunCoroutines(mb);
            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
            EndOfFrame();
        }

        // Frames for the given seconds of game time.
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FixedStep);
            for (int i = 0; i < n; i++) Frame();
        }

        static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.invokes.Count == 0) return;
            foreach (var inv in mb.invokes.ToList())
            {
                if (inv.due > Time.time || !mb.invokes.Contains(inv)) continue;
                mb.invokes.Remove(inv);
                if (inv.rate >= 0) mb.invokes.Add((inv.method, inv.due + inv.rate, inv.rate));
                Call(mb, inv.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = mb, methodName = name };
            co.stack.Push(routine);
            mb.coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void RunCoroutines(MonoBehaviour mb)
        {
            foreach (var co in mb.coroutines.ToList())
            {
                if (co.done || mb.destroyed || co.yieldFrame == Time.frameCount) continue;
                if (co.waitFor is WaitForSeconds && Time.time < co.waitUntil) continue;
                if (co.waitFor is WaitForSecondsRealtime && Time.unscaledTime < co.waitUntil) continue;
                if (co.waitFor is AsyncOperation op && !op.isDone) continue;
                if (co.waitFor is Coroutine inner && !inner.done) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError("coroutine: " + e); more = false; co.stack.Clear(); }
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; co.owner.coroutines.Remove(co); return; }
                    continue;
                }
                co.waitFor = top.Current;
                co.yieldFrame = Time.frameCount;
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (top.Current is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                if (top.Current is WaitForSecondsRealtime r) co.waitUntil = Time.unscaledTime + r.seconds;
                return;
            }
        }

        // Destroy takes effect here: the objects leave the tree, then OnDestroy runs.
        public static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var t = go.transform;
                if (t.parentField != null) t.parentField.children.Remove(t);
                else roots.Remove(go);
                t.parentField = null;
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                DestroyComponent(c);
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components.ToList()) DestroyComponent(c);
            foreach (var t in go.transform.children.ToList()) MarkDestroyed(t.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.awoken) Call(mb, "OnDestroy");
            }
        }

        // The old scene's objects go, except those kept by DontDestroyOnLoad.
        internal static void UnloadScene()
        {
            foreach (var r in roots.ToList().Where(r => !r.dontDestroy)) DestroyNow(r);
        }

        // What the player does when the app goes to the background (true) or comes back (false).
        public static void ApplicationPause(bool pause)
        {
            foreach (var mb in Behaviours().Where(b => b.awoken && !b.destroyed)) Call(mb, "OnApplicationPause", pause);
        }

        // A fresh world: no objects, clock at zero (tests that run several games in one process).
        public static void Reset()
        {
            roots.Clear();
            pendingDestroy.Clear();
            loads.Clear();
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            SceneManagement.SceneManager.sceneLoaded = null;
            DG.Tweening.DOTween.KillAll();
            Resources.Unload();
        }
    }
}
