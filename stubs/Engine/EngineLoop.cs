// Stand-in for Unity's player loop: the scene's roots, life-cycle calls by name, and one frame at a time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal class ClipEndCall { public Animator animator; public string method; public int frame; }
        internal static readonly List<ClipEndCall> clipEnds = new List<ClipEndCall>();
        internal static readonly List<Action> sceneRefs = new List<Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static float fixedTime, lastFrame;

        public static bool QuitRequested { get; internal set; }

        public static void Frame()
        {
            float now = Time.realtimeSinceStartup;
            Time.unscaledDeltaTime = now - lastFrame;
            lastFrame = now;
            Time.unscaledTime = now;
            // Time.deltaTime is the raw gap since the last Frame times timeScale, with no upper
            // bound, unlike Unity, which caps it at Time.maximumDeltaTime; after a 2 second stall
            // Time.time advances by the full 2 seconds.
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            foreach (var set in sceneRefs.ToArray()) set();
            sceneRefs.Clear();

            foreach (var b in behaviours.ToArray())
                if (b.enabledState && !b.started) { b.started = true; CallByName(b, "Start"); }
            // At most 20 FixedUpdate steps run per frame, and any backlog left after that is
            // dropped by moving fixedTime up to Time.time; with a fixedDeltaTime of 0.02 and a 2
            // second stall, 20 steps run and the other 80 are skipped, whereas Unity bounds the
            // catch-up through maximumDeltaTime rather than through a step count.
            for (int n = 0; fixedTime + Time.fixedDeltaTime <= Time.time && n < 20; n++)
            {
                fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
            }
            if (fixedTime + Time.fixedDeltaTime <= Time.time) fixedTime = Time.time;
            Each("Update");
            foreach (var co in coroutines.ToArray()) if (co.Ready) co.Step();
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 0.001f);
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                var m = FindMethod(inv.owner.GetType(), inv.method, false);
                if (m != null) Call(inv.owner, m, null);
                else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            Each("LateUpdate");
            foreach (var co in coroutines.ToArray()) if (co.atEndOfFrame && !co.done) co.Step();
            coroutines.RemoveAll(co => co.done);
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time) { destroys.Remove(d); if (d.Key) DestroyNow(d.Key); }
            // Stands in for animation events: each method named by a ClipEnd that matched a
            // SetBool is sent with SendMessage at the end of the next frame, and it is dropped
            // unless the animator is still active and enabled by then; Unity instead fires
            // animation events when playback of the clip reaches their time.
            foreach (var c in clipEnds.ToArray())
            {
                if (c.frame >= Time.frameCount) continue;
                clipEnds.Remove(c);
                if (c.animator && c.animator.isActiveAndEnabled) c.animator.gameObject.SendMessage(c.method);
            }
            Input.EndFrame();
        }

        public static void RunFor(float seconds)
        {
            var end = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < end) { Frame(); Thread.Sleep(10); }
        }

        static void Each(string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.enabledState && b.started) CallByName(b, method);
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void Register(Behaviour b) { behaviours.Add(b); }

        // Every object of the scene, depth first from the roots in order.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
        }

        internal static void QueueDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                var b = c as Behaviour;
                if (b is Behaviour && b.enabledState) { b.enabledState = false; CallByName(b, "OnDisable"); }
                if (b is Behaviour && b.awoken) CallByName(b, "OnDestroy");
                Forget(c);
                c.gameObject.components.Remove(c);
                return;
            }
            var go = obj as GameObject;
            if (!(go is GameObject)) { obj.destroyed = true; return; }
            var all = new List<GameObject>();
            Subtree(go, all);
            foreach (var g in all)
                foreach (var b in g.components.ToArray())
                    if (b is Behaviour && ((Behaviour)b).enabledState) { ((Behaviour)b).enabledState = false; CallByName(b, "OnDisable"); }
            foreach (var g in all)
                foreach (var b in g.components.ToArray())
                    if (b is Behaviour && ((Behaviour)b).awoken) CallByName(b, "OnDestroy");
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var comp in g.components) Forget(comp);
            }
            go.transform.SetParentRaw(null);
            roots.Remove(go);
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var t in go.transform.children) Subtree(t.gameObject, all);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (!(c is Behaviour b)) return;
            behaviours.Remove(b);
            coroutines.ForEach(co => { if (ReferenceEquals(co.owner, b)) co.done = true; });
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }

        // A method by name on the type or a base type, public or not; with one parameter when withArg.
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = type.AssemblyQualifiedName + ":" + name + ":" + withArg;
            MethodInfo found;
            lock (methods)
            {
                if (methods.TryGetValue(key, out found)) return found;
                for (var t = type; t != null && found == null; t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && (m.GetParameters().Length == 0 || withArg && m.GetParameters().Length == 1)
                            && (found == null || m.GetParameters().Length == 1)) found = m;
                methods[key] = found;
            }
            return found;
        }

        internal static void CallByName(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, false);
            if (m != null) Call(c, m, null);
        }

        // Calls like Unity does: an exception is logged and the frame goes on.
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }
    }
}
