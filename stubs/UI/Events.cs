// Stand-in for Unity's UnityEngine.Events: UnityEvent with persistent calls (from the views) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // One call a view wires up: method by name on target, with arg converted.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public string arg;

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Unity binds each persistent call to a method resolved from its saved signature and mode;
        /// this stub instead looks the method up by name at every invoke, trying the target and,
        /// for a GameObject, each of its components.
        /// </summary>
        internal void Run(Type argType, object eventArg)
        {
            if (target == null || string.IsNullOrEmpty(method)) return;
            var receivers = new List<object> { target };
            var go = target as GameObject;
            if (go != null) receivers.AddRange(go.GetComponents<Component>());
            foreach (var r in receivers)
            {
                var ms = r.GetType().GetMethods(Flags).Where(m => m.Name == method).ToList();
                var one = ms.Where(m => m.GetParameters().Length == 1).ToList();
                var none = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
                MethodInfo pick = null; object value = null;
                if (arg != null && one.Count > 0)
                {
                    pick = one.FirstOrDefault(m => m.GetParameters()[0].ParameterType == typeof(string)) ?? one[0];
                    value = Convert(arg, pick.GetParameters()[0].ParameterType);
                }
                else if (argType != null && (pick = one.FirstOrDefault(m => m.GetParameters()[0].ParameterType.IsAssignableFrom(argType))) != null)
                    value = eventArg;
                else pick = none;
                if (pick == null) continue;
                pick.Invoke(r, pick.GetParameters().Length == 0 ? null : new[] { value });
                return;
            }
            Debug.LogError("UnityEvent: no method " + method + " on " + target.name);
        }

        static object Convert(string s, Type t)
        {
            if (t.IsEnum) return Enum.Parse(t, s);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Listeners;

        internal List<Delegate> listeners { get { return m_Listeners ?? (m_Listeners = new List<Delegate>()); } }

        // Persistent calls first, then a snapshot of the runtime listeners.
        protected Delegate[] RunPersistent(Type argType, object eventArg)
        {
            if (calls != null) foreach (var c in calls.ToArray()) c.Run(argType, eventArg);
            return listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke() { foreach (UnityAction a in RunPersistent(null, null)) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in RunPersistent(typeof(T0), arg0)) a(arg0); }
    }
}
