// Stand-in for Unity's Instantiate: a deep copy of a GameObject tree. Each component is made new
// (its field initialisers run) and gets the serialized fields of the original (public or
// [SerializeField], of Unity-serializable types); references into the copied tree point at the
// copies, others are kept. The copy is named "<name>(Clone)" and wakes (Awake) before it returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Clone
    {
        internal static Object Copy(Object original, Transform parent)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) throw new ArgumentException("Instantiate: the object to copy is null");
            var map = new Dictionary<object, object>();
            var copy = CopyTree(srcGo.transform, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            foreach (var pair in map.ToList())
                if (pair.Key is RectTransform rt) { ((RectTransform)pair.Value).sizeDelta = rt.sizeDelta; ((RectTransform)pair.Value).pivot = rt.pivot; }
            copy.name = srcGo.name + "(Clone)";
            Player.roots.Add(copy);
            if (parent != null) copy.transform.SetParent(parent, false);
            Player.AwakeTree(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(Transform src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.gameObject.name, true, src is RectTransform);
            go.isAsset = false;
            go.tag = src.gameObject.tag;
            go.activeSelfField = src.gameObject.activeSelfField;
            var t = go.transform;
            t.localPosition = src.localPosition;
            t.localRotation = src.localRotation;
            t.localScale = src.localScale;
            if (parent != null) { t.parentField = parent; parent.children.Add(t); }
            map[src.gameObject] = go;
            map[src] = t;
            foreach (var c in src.gameObject.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.children) CopyTree(child, t, map);
            return go;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool engine = type.Assembly == typeof(Clone).Assembly;
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Behaviour) && f.Name != "enabled") continue;
                    if (engine || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                        if (Serializable(f.FieldType)) yield return f;
                }
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Only primitives, enums, strings, Object references, UnityEngine value types, and
            // arrays or Lists of these are copied. Fields of a user [Serializable] class or struct
            // stay at their initialisers in the copy, whereas Unity copies them.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }
    }
}
