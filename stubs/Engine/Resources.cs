// Stand-in for Unity's Resources: views (JSON files, format in README.md) become prefab templates; images become textures.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>
        /// Only a Resources folder beside the executable is searched, where Unity merges every
        /// Resources folder of the project.
        /// </summary>
        static string Root { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var t = systemTypeInstance;
            var key = t.Name + ":" + path.ToLowerInvariant();
            Object result;
            if (cache.TryGetValue(key, out result)) return result;
            string file;
            // A GameObject comes only from a .json view file here, not from a prefab asset.
            if (t.IsAssignableFrom(typeof(GameObject)) && (file = Find(path, ".json")) != null)
                result = ViewLoader.Load(file);
            else if ((t.IsAssignableFrom(typeof(Texture2D)) || t == typeof(Sprite)) && (file = Find(path, ".png", ".jpg", ".jpeg")) != null)
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(File.ReadAllBytes(file));
                tex.name = Path.GetFileNameWithoutExtension(file);
                // Any .png or .jpg file gives a sprite covering the whole texture with a centred
                // pivot, while Unity returns a sprite only for an image imported as one.
                result = t == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            if (result != null) cache[key] = result;
            return result;
        }

        // The file for a resource path, matching folder and file names without regard to case.
        static string Find(string path, params string[] extensions)
        {
            var dir = Root;
            var parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                dir = Array.Find(Directory.GetDirectories(dir), d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir);
            foreach (var ext in extensions)
            {
                var f = Array.Find(files, p => string.Equals(Path.GetFileName(p), parts[parts.Length - 1] + ext, StringComparison.OrdinalIgnoreCase));
                if (f != null) return f;
            }
            return null;
        }
    }

    // Builds a view file into an inactive template tree; Instantiate copies it into the scene.
    static class ViewLoader
    {
        internal class PendingRef
        {
            public object holder; public MemberInfo member; public int index; public JsonData json; public Type type; public string file;
            // A "/Root/..." reference names another root of the scene: it is set when the next frame begins, once the start has made every root.
            public void Apply(object target, GameObject root)
            {
                if (((string)json["$ref"]).StartsWith("/")) EngineLoop.sceneRefs.Add(() => Assign(target, member, index, Resolve(json, type, root, file)));
                else Assign(target, member, index, Resolve(json, type, root, file));
            }
        }

        class Context { public GameObject root; public string file; public List<PendingRef> pending = new List<PendingRef>(); }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // The app's scripts may not be loaded yet when the first view is read.
        static ViewLoader() { try { Assembly.Load("Assembly-CSharp"); } catch (IOException) { } }

        public static GameObject Load(string file)
        {
            var ctx = new Context { file = file };
            var fill = new List<KeyValuePair<Component, JsonData>>();
            ctx.root = Build(JsonMapper.ToObject(File.ReadAllText(file)), null, fill, file);
            ctx.root.isTemplate = true;
            foreach (var p in fill) SetMembers(p.Key, p.Value, ctx);
            if (ctx.pending.Count > 0) ctx.root.pendingRefs = ctx.pending;
            return ctx.root;
        }

        static GameObject Build(JsonData node, Transform parent, List<KeyValuePair<Component, JsonData>> fill, string file)
        {
            var go = new GameObject(Has(node, "name") ? (string)node["name"] : "GameObject", false);
            if (parent != null) go.transform.SetParentRaw(parent);
            if (Has(node, "active")) go.m_Active = (bool)node["active"];
            if (Has(node, "tag")) go.tag = (string)node["tag"];
            if (Has(node, "components"))
                foreach (JsonData c in node["components"])
                {
                    var type = FindType((string)c["type"]);
                    if (type == null) { Debug.LogWarning(file + ": no component type " + c["type"]); continue; }
                    Component comp = go.transform;
                    if (!typeof(Transform).IsAssignableFrom(type)) { comp = (Component)Activator.CreateInstance(type, true); go.Attach(comp); }
                    fill.Add(new KeyValuePair<Component, JsonData>(comp, c));
                }
            if (Has(node, "children"))
                foreach (JsonData child in node["children"]) Build(child, go.transform, fill, file);
            return go;
        }

        static bool Has(JsonData o, string key) { return o.IsObject && o.Keys.Contains(key) && o[key] != null; }

        static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (var t in all)
                    if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t) && (found == null || t.FullName == name)) found = t;
            }
            return types[name] = found;
        }

        static void SetMembers(object target, JsonData obj, Context ctx)
        {
            foreach (var key in obj.Keys)
            {
                if (key == "type") continue;
                var m = FindMember(target.GetType(), key);
                if (m == null) { Debug.LogWarning(ctx.file + ": no member " + key + " on " + target.GetType().Name); continue; }
                var type = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
                Assign(target, m, -1, Convert(obj[key], type, ctx, target, m, -1));
            }
        }

        static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, flags);
                if (f != null) return f;
                var p = t.GetProperty(name, flags);
                if (p != null && p.GetSetMethod(true) != null) return p;
            }
            return null;
        }

        static void Assign(object holder, MemberInfo m, int index, object value)
        {
            if (m == null) ((IList)holder)[index] = value;
            else if (m is FieldInfo) ((FieldInfo)m).SetValue(holder, value);
            else ((PropertyInfo)m).SetValue(holder, value, null);
        }

        static object Convert(JsonData v, Type t, Context ctx, object holder, MemberInfo m, int index)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (Has(v, "$res")) return Resources.Load((string)v["$res"], t);
                if (!Has(v, "$ref")) return null;
                // References that leave the view's root are kept and resolved on each Instantiate,
                // whereas a Unity prefab asset cannot reference objects outside itself.
                if (((string)v["$ref"]).StartsWith("..") || ((string)v["$ref"]).StartsWith("/"))
                {
                    ctx.pending.Add(new PendingRef { holder = holder, member = m, index = index, json = v, type = t, file = ctx.file });
                    return null;
                }
                return Resolve(v, t, ctx.root, ctx.file);
            }
            if (t.IsArray)
            {
                var a = Array.CreateInstance(t.GetElementType(), v.Count);
                for (int i = 0; i < v.Count; i++) a.SetValue(Convert(v[i], t.GetElementType(), ctx, a, null, i), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                for (int i = 0; i < v.Count; i++) list.Add(Convert(v[i], t.GetGenericArguments()[0], ctx, list, null, i));
                return list;
            }
            if (t == typeof(string)) return v.IsString ? (string)v : System.Convert.ToString(Scalar(v), CultureInfo.InvariantCulture);
            if (t.IsEnum) return v.IsString ? Enum.Parse(t, (string)v, true) : Enum.ToObject(t, Scalar(v));
            if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(Scalar(v), t, CultureInfo.InvariantCulture);
            var obj = t == typeof(Color) ? new Color(0, 0, 0, 1) : Activator.CreateInstance(t, true);
            SetMembers(obj, v, ctx);
            return obj;
        }

        static object Scalar(JsonData v)
        {
            if (v.IsInt) return (int)v;
            if (v.IsLong) return (long)v;
            if (v.IsDouble) return (double)v;
            if (v.IsBoolean) return (bool)v;
            return (string)v;
        }

        // {"$ref": "a/b", "type": "T"} from the view's root ("" is the root, ".." its parent, "/R/a" the scene's root R).
        static object Resolve(JsonData v, Type t, GameObject root, string file)
        {
            var path = (string)v["$ref"];
            var go = path.StartsWith("/") ? GameObject.Find(path) : root;
            if (path != "" && !path.StartsWith("/"))
                foreach (var part in path.Split('/'))
                {
                    if (go == null) break;
                    var next = part == ".." ? go.transform.parent : go.transform.children.Find(c => c.name == part);
                    go = next != null ? next.gameObject : null;
                }
            object result = go;
            if (go != null && Has(v, "type")) result = go.GetComponent(FindType((string)v["type"]));
            else if (go != null && typeof(Component).IsAssignableFrom(t)) result = go.GetComponent(t);
            if (result == null) Debug.LogWarning(file + ": reference " + v.ToJson() + " not found");
            return result;
        }
    }
}
