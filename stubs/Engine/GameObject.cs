// Stand-in for Unity's GameObject: components, active state, tags, Find and SendMessage, in a headless scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal bool isTemplate;                 // root of a loaded view (a prefab): never live
        [NonSerialized] internal List<ViewLoader.PendingRef> pendingRefs; // a template's references reaching above its root
        [NonSerialized] string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Attach(new RectTransform());
            if (inScene) EngineLoop.AddRoot(this);
        }

        /// <summary>
        /// Every object here gets a RectTransform as its first component, whereas Unity gives a new
        /// GameObject a plain Transform.
        /// </summary>
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }

        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { var p = transform.parent; return m_Active && (p == null || p.gameObject.activeInHierarchy); }
        }
        internal bool Live
        {
            get { var p = transform.parent; return m_Active && !destroyed && (p == null ? !isTemplate : p.gameObject.Live); }
        }
        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Refresh();
        }

        // Brings every behaviour of this subtree up to date with its active/enabled state (Awake, OnEnable, OnDisable).
        internal void Refresh()
        {
            foreach (var c in components.ToArray()) if (c is Behaviour b) b.UpdateState();
            foreach (var t in transform.children.ToArray()) t.gameObject.Refresh();
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is Behaviour b) { EngineLoop.Register(b); b.UpdateState(); }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // Like Unity: the object itself is searched even when inactive.
            var own = GetComponent<T>();
            if (own != null) return own;
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var t in go.transform.children) Collect(t.gameObject, includeInactive, list);
        }
        /// <summary>
        /// Inactive parents are searched too in this stub, whereas Unity's GetComponentInParent
        /// without includeInactive skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Send(methodName, null, false); }
        public void SendMessage(string methodName, object value) { Send(methodName, value, true); }

        // Like Unity: not sent to an inactive object; an error is logged when nothing receives it.
        void Send(string methodName, object value, bool hasValue)
        {
            bool received = false;
            if (Live) foreach (var c in components.ToArray())
            {
                if (c.destroyed) continue;
                var m = EngineLoop.FindMethod(c.GetType(), methodName, hasValue);
                if (m == null) continue;
                received = true;
                EngineLoop.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            foreach (var go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && parts[i] != ""; i--)
                {
                    t = t.parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < 0 || parts[i] == "" && t.parent == null) return go;
            }
            return null;
        }

    }
}
