// Stand-in for UnityEngine.Object (Unity engine, not rebuilt): names, Unity's null semantics for destroyed
// objects, Destroy at the end of the frame, DontDestroyOnLoad (no-op) and Instantiate (clones an object tree,
// copying component fields and pointing references inside the tree at the clones).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;        // really gone: == null is true from here on
        internal bool destroyPending;   // Destroy was called; gone at the end of the frame

        public virtual string name { get => _name; set => _name = value ?? ""; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().Name})";

        /// <summary>Destroys a GameObject (with its children) or a component at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.destroyPending) return;
            obj.destroyPending = true;
            EngineHost.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive when a new scene is loaded
        /// instead of destroying it with the old scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.Clone(go, null);
            if (original is Component c) { Object r = null; Cloner.Clone(c.gameObject, c, x => r = x); return r; }
            var copy = (Object)original.MemberwiseClone();
            copy.destroyPending = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    /// <summary>Instantiate's object-tree copy.</summary>
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static GameObject Clone(GameObject original, Component wanted, Action<Object> found = null)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (wanted != null) found?.Invoke(map[wanted]);
            EngineHost.Activate(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfValue = src.activeSelfValue;
            map[src] = dst;
            map[src.transform] = dst.transform;
            Transform st = src.transform, dt = dst.transform;
            dt.parentTransform = parent;
            parent?.children.Add(dt);
            dt.localPositionValue = st.localPositionValue;
            dt.localRotationValue = st.localRotationValue;
            dt.localScaleValue = st.localScaleValue;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = dst.AddComponentSilently(c.GetType());
            }
            foreach (Transform child in st.children.ToArray())
                if (!child.gameObject.destroyed) CopyTree(child.gameObject, dt, map);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabledValue = sb.enabledValue;
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var r)) return r;
            var list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var na = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(e is Object ? Remap(e, map) : e);
                    return nl;
                // Any other reference, such as an instance of a serializable class, is shared
                // between the original and the clone, where Unity gives the clone its own copy of
                // a serialized class value.
                default: return v;
            }
        }
    }
}
