// Stand-in for Unity's Object: destroyed-equals-null comparison, Instantiate (deep copy of a tree) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_Name = "";

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object && this == (Object)other || other == null && this == null; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.QueueDestroy(obj, t); }

        internal object ShallowCopy() { return MemberwiseClone(); }
    }

    // Deep copy for Instantiate: the tree's objects and components, field by field.
    static class Cloner
    {
        class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            var src = original is Component ? ((Component)original).gameObject : original as GameObject;
            // An object that is neither a GameObject nor a component is copied member by member,
            // so reference fields such as lists stay shared with the original, whereas Unity's
            // Instantiate copies serialized data into the new object.
            if (ReferenceEquals(src, null)) return (Object)original.ShallowCopy();
            var map = new Dictionary<object, object>(new RefEq());
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) copy.transform.SetParentRaw(parent);
            else EngineLoop.AddRoot(copy);
            if (src.pendingRefs != null)
                foreach (var p in src.pendingRefs)
                {
                    object holder;
                    if (map.TryGetValue(p.holder, out holder)) p.Apply(holder, copy);
                }
            copy.Refresh();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.m_Active = src.m_Active;
            map[src] = go;
            map[src.transform] = go.transform;
            for (int i = 1; i < src.components.Count; i++)
            {
                var c = (Component)New(src.components[i].GetType());
                go.Attach(c);
                if (c is Behaviour) EngineLoop.Register((Behaviour)c);
                map[src.components[i]] = c;
            }
            foreach (var child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t); }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields without SerializeField are copied too unless marked
                    // NonSerialized, while Unity's Instantiate copies only serialized fields and
                    // leaves the others as a fresh instance initializes them.
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(from), nv;
                    if (Copy(v, map, out nv)) f.SetValue(to, nv);
                }
        }

        // False when the value is of a kind that isn't copied (the new instance keeps its own).
        static bool Copy(object v, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            object done;
            if (map.TryGetValue(v, out done)) { result = done; return true; }
            if (v is Object) return true;
            var type = v.GetType();
            if (type.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = result = na;
                for (int i = 0; i < a.Length; i++) { object e; Copy(a.GetValue(i), map, out e); na.SetValue(e, i); }
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = result = nl;
                foreach (var e in (IList)v) { object ne; Copy(e, map, out ne); nl.Add(ne); }
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type) || IsFramework(type)) return false;
            var n = New(type);
            map[v] = result = n;
            CopyFields(v, n, map);
            return true;
        }

        static bool IsFramework(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return n == "mscorlib" || n == "System" || n.StartsWith("System.");
        }
    }
}
