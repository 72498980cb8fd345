// Engine stand-in (not Unity): Unity's serialization rules as the stand-in needs them — JsonUtility,
// the prefab placeholders (a GameObject named after its file, carrying the class of that name or
// what its JSON file lists, with null references filled by blank children), and Instantiate's
// deep copy that re-points references inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>Unity's rule: public or [SerializeField], not [NonSerialized], static, const or readonly.
        /// The stand-in's own components keep all their non-readonly fields.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var r)) return r;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)) || IsEngineType(t) && typeof(Object).IsAssignableFrom(type)) list.Add(f);
                    }
                return s_Fields[type] = list.ToArray();
            }
        }

        internal static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsPlainClass(Type t) =>
            !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && ElementType(t) == null
            && !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false)) && !t.IsAbstract
            && !typeof(Events.UnityEventBase).IsAssignableFrom(t);
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteObject(w, obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            // A ScriptableObject type is created and filled here, unlike Unity's FromJson, which
            // supports only plain classes and structs and leaves ScriptableObjects to
            // FromJsonOverwrite.
            var o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, o);
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Overwrite(json, objectToOverwrite, null);

        internal static void Overwrite(string json, object target, Func<string, Type, Object> resolve)
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                ReadInto(doc.RootElement, target, resolve);
        }

        internal static Type ScriptType(string json)
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return doc.RootElement.TryGetProperty("m_Script", out var s) ? Placeholders.FindType(s.GetString(), typeof(ScriptableObject)) : null;
        }

        internal static object ReadInto(JsonElement e, object target, Func<string, Type, Object> resolve)
        {
            if (e.ValueKind != JsonValueKind.Object) return target;
            foreach (var f in Serialized.Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v))
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target), resolve));
            return target;
        }

        internal static object Read(JsonElement e, Type t, object existing, Func<string, Type, Object> resolve)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.Number && e.GetInt32() != 0;
            if (t.IsPrimitive || t == typeof(decimal))
                return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? (object)e.GetString() : e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (e.ValueKind != JsonValueKind.String) return null;
                var path = e.GetString();
                return resolve != null ? resolve(path, t) : path.StartsWith("Assets/") ? AssetLoader.Load(path, t) : Resources.Load(path, t);
            }
            var el = Serialized.ElementType(t);
            if (el != null)
            {
                if (e.ValueKind != JsonValueKind.Array) return existing;
                var items = e.EnumerateArray().Select(x => Read(x, el, null, resolve)).ToList();
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(el, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var i in items) list.Add(i);
                return list;
            }
            if (!Serialized.IsPlainClass(t)) return existing;
            return ReadInto(e, existing ?? Activator.CreateInstance(t, true), resolve);
        }

        static void WriteObject(Utf8JsonWriter w, object o)
        {
            w.WriteStartObject();
            foreach (var f in Serialized.Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (!(t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Serialized.ElementType(t) != null || Serialized.IsPlainClass(t))) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(o), t);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", v is Object uo && uo ? uo.GetInstanceID() : 0); w.WriteEndObject(); return; }
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            var el = Serialized.ElementType(t);
            if (el != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var i in (IEnumerable)v) WriteValue(w, i, el);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? Activator.CreateInstance(t, true));
        }
    }

    /// <summary>Prefabs are placeholders: a GameObject named after its file, carrying the class of that name
    /// (or what a JSON file at the prefab's path lists), each null serialized reference filled with a blank child.</summary>
    public static class Placeholders
    {
        /// <summary>How many blank items fill an empty serialized list or array.</summary>
        public const int ListItems = 12;
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly HashSet<(Object, FieldInfo)> s_KeepNull = new HashSet<(Object, FieldInfo)>();

        /// <summary>The class of that name (simple or full) among the loaded assemblies, of the given base type.</summary>
        public static Type FindType(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(baseType.FullName + "|" + name, out var found)) return found;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    found = types.FirstOrDefault(x => (x.Name == name || x.FullName == name) && baseType.IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
                    if (found != null) break;
                }
                return s_Types[baseType.FullName + "|" + name] = found;
            }
        }

        internal static GameObject Prefab(string assetPath, string jsonFile)
        {
            var name = Path.GetFileNameWithoutExtension(assetPath);
            bool wasAsset = Engine.s_CreatingAsset, wasRect = Engine.s_CreatingRect;
            Engine.s_CreatingAsset = Engine.s_CreatingRect = true;
            try
            {
                var go = NewObject(name, null);
                if (jsonFile != null)
                {
                    using (var doc = JsonDocument.Parse(File.ReadAllText(jsonFile), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                    {
                        Build(go, doc.RootElement, true);
                        ApplyValues(go, go, doc.RootElement);
                    }
                }
                else AddNamed(go, name);
                Fill(go);
                return go;
            }
            finally
            {
                Engine.s_CreatingAsset = wasAsset;
                Engine.s_CreatingRect = wasRect;
            }
        }

        /// <summary>For a host: a scene object carrying these components, its null references filled; it wakes when the batch ends.</summary>
        public static GameObject Create(string name, params Type[] components)
        {
            GameObject go = null;
            Engine.Batch(() =>
            {
                bool wasRect = Engine.s_CreatingRect;
                Engine.s_CreatingRect = true;
                try
                {
                    go = NewObject(name, null);
                    foreach (var t in components) go.AddComponent(t);
                    Fill(go);
                }
                finally { Engine.s_CreatingRect = wasRect; }
            });
            return go;
        }

        static GameObject NewObject(string name, Transform parent)
        {
            var go = new GameObject(name) { m_IsPlaceholder = true };
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
                go.layer = parent.gameObject.layer;
            }
            return go;
        }

        static void AddNamed(GameObject go, string name)
        {
            var t = FindType(name, typeof(Component));
            if (t != null && go.GetComponent(t) == null) go.AddComponent(t);
        }

        static void Build(GameObject go, JsonElement spec, bool root)
        {
            if (spec.TryGetProperty("components", out var comps))
            {
                foreach (var c in comps.EnumerateArray())
                {
                    var t = FindType(c.GetString(), typeof(Component));
                    if (t == null) Debug.LogWarning("Prefab " + go.name + ": no component class " + c.GetString());
                    else if (go.GetComponent(t) == null || t.IsDefined(typeof(DisallowMultipleComponent), true) == false && t != go.GetComponent(t)?.GetType()) go.AddComponent(t);
                }
            }
            else if (root) AddNamed(go, go.name);
            if (spec.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (spec.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (spec.TryGetProperty("active", out var active)) go.m_ActiveSelf = active.GetBoolean();
            if (spec.TryGetProperty("position", out var pos)) go.transform.localPosition = (Vector3)JsonUtility.Read(pos, typeof(Vector3), null, null);
            if (spec.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateObject())
                    Build(NewObject(c.Name, go.transform), c.Value, false);
        }

        static void ApplyValues(GameObject root, GameObject go, JsonElement spec)
        {
            if (spec.TryGetProperty("values", out var values))
                foreach (var v in values.EnumerateObject())
                {
                    var t = FindType(v.Name, typeof(Component));
                    var c = t == null ? null : go.GetComponent(t);
                    if (c == null) { Debug.LogWarning("Prefab " + go.name + ": no component " + v.Name + " for its values"); continue; }
                    JsonUtility.ReadInto(v.Value, c, (path, type) => Resolve(root, path, type));
                    foreach (var f in Serialized.Fields(c.GetType()))
                        if (v.Value.TryGetProperty(f.Name, out var fv) && fv.ValueKind == JsonValueKind.Null) s_KeepNull.Add((c, f));
                }
            if (spec.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateObject())
                    ApplyValues(root, go.transform.Find(c.Name).gameObject, c.Value);
        }

        static Object Resolve(GameObject root, string path, Type type)
        {
            if (path.StartsWith("Assets/")) return AssetLoader.Load(path, type);
            var t = path == "" || path == "." ? root.transform : root.transform.Find(path);
            if (t == null) return null;
            if (type == typeof(GameObject)) return t.gameObject;
            return typeof(Component).IsAssignableFrom(type) ? t.GetComponent(type) : null;
        }

        static Dictionary<string, string> s_Prefabs;

        // A component class that has a prefab file of its own name (anywhere under the data) fills a field as a copy of that prefab.
        static GameObject PrefabOf(Type t)
        {
            if (s_Prefabs == null)
            {
                s_Prefabs = new Dictionary<string, string>();
                if (Directory.Exists(Application.dataPath))
                    foreach (var f in Directory.GetFiles(Application.dataPath, "*.prefab", SearchOption.AllDirectories))
                        s_Prefabs[Path.GetFileNameWithoutExtension(f)] = "Assets/" + Path.GetRelativePath(Application.dataPath, f).Replace('\\', '/');
            }
            return s_Prefabs.TryGetValue(t.Name, out var path) ? AssetLoader.Load<GameObject>(path) : null;
        }

        internal static Transform BlankChild(Transform parent, string name)
        {
            bool wasAsset = Engine.s_CreatingAsset, wasRect = Engine.s_CreatingRect;
            Engine.s_CreatingAsset = parent.gameObject.m_IsAsset;
            Engine.s_CreatingRect = true;
            try { return NewObject(name, parent).transform; }
            finally { Engine.s_CreatingAsset = wasAsset; Engine.s_CreatingRect = wasRect; }
        }

        /// <summary>Fills each null serialized reference of the game's components in the tree with a blank of its type.</summary>
        public static void Fill(GameObject go)
        {
            foreach (var g in go.Walk(true).ToArray())
                foreach (var c in g.m_Components.ToArray())
                    if (!Serialized.IsEngineType(c.GetType())) FillFields(c, c, 0);
        }

        static void FillFields(Component owner, object target, int depth)
        {
            if (depth > 6) return;
            foreach (var f in Serialized.Fields(target.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(target);
                if (target is Object o && s_KeepNull.Contains((o, f))) continue;
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (Object.IsNull(v as Object)) f.SetValue(target, Blank(owner, t, f.Name, depth));
                    continue;
                }
                var el = Serialized.ElementType(t);
                if (el != null && typeof(Object).IsAssignableFrom(el))
                {
                    if (v != null && ((ICollection)v).Count > 0) continue;
                    var items = Enumerable.Range(0, ListItems).Select(i => Blank(owner, el, f.Name + i, depth)).ToList();
                    if (items.Any(i => i == null)) continue;
                    if (t.IsArray)
                    {
                        var a = Array.CreateInstance(el, items.Count);
                        for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                        f.SetValue(target, a);
                    }
                    else
                    {
                        var list = (IList)(v ?? Activator.CreateInstance(t));
                        foreach (var i in items) list.Add(i);
                        f.SetValue(target, list);
                    }
                    continue;
                }
                if (v != null && !t.IsValueType && Serialized.IsPlainClass(t) && !Serialized.IsEngineType(t)) FillFields(owner, v, depth + 1);
            }
        }

        static Object Blank(Component owner, Type t, string name, int depth)
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(t))
            {
                var up = owner.gameObject.GetComponentInParent(t);
                if (up != null) return up;
                if (t.IsAbstract || t.ContainsGenericParameters) return null;
            }
            // A child of the field's name (one the prefab's file lists) is the one the field means.
            var named = owner.transform.m_Children.Find(c => c.name == name && !c.m_Destroyed);
            if (named != null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
            {
                if (t == typeof(GameObject)) return named.gameObject;
                if (t == typeof(Transform) || t == typeof(RectTransform)) return named;
                if (t.IsAbstract) return named.GetComponent(t);
                var c = named.GetComponent(t);
                if (c == null)
                {
                    c = named.gameObject.AddComponent(t);
                    if (!Serialized.IsEngineType(t)) FillFields(c, c, depth + 1);
                }
                return c;
            }
            if (t == typeof(GameObject)) return BlankChild(owner.transform, name).gameObject;
            if (t == typeof(Transform) || t == typeof(RectTransform)) return BlankChild(owner.transform, name);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                var prefab = PrefabOf(t);
                if (prefab != null)
                {
                    var copy = (GameObject)Cloner.Clone(prefab, owner.transform, false, null);
                    copy.name = name;
                    return copy.GetComponent(t);
                }
                var child = BlankChild(owner.transform, name).gameObject;
                if (typeof(UI.Selectable).IsAssignableFrom(t)) child.AddComponent<UI.Image>();
                var c = child.AddComponent(t);
                if (!Serialized.IsEngineType(t)) FillFields(c, c, depth + 1);
                return c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return null;
            return AssetLoader.Blank(t, name);
        }
    }

    /// <summary>Instantiate: a deep copy of the object tree and its components' serialized fields, references inside the copy re-pointed.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> at)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var srcGo = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy = null;
                Engine.Batch(() =>
                {
                    copy = CopyTree(srcGo, map);
                    foreach (var kv in map.ToArray())
                        if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
                    copy.name = srcGo.name + "(Clone)";
                    if (at != null)
                    {
                        copy.transform.position = at.Item1;
                        copy.transform.rotation = at.Item2;
                    }
                    if (parent != null) copy.transform.SetParent(parent, worldStays);
                });
                return original is GameObject ? copy : map[original];
            }
            if (original is ScriptableObject so)
            {
                var c = ScriptableObject.CreateInstance(so.GetType());
                foreach (var f in Serialized.Fields(so.GetType())) f.SetValue(c, Copy(f.GetValue(so), f.FieldType, new Dictionary<Object, Object>()));
                c.name = so.name + "(Clone)";
                return c;
            }
            if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
            // Any other engine object, such as a texture, comes back as a new blank instance of
            // its type with none of the original's data, only a "(Clone)" name, unlike Unity,
            // which copies the object's data.
            var o = (Object)Activator.CreateInstance(original.GetType(), true);
            o.name = original.name + "(Clone)";
            return o;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            bool wasRect = Engine.s_CreatingRect;
            Engine.s_CreatingRect = src.transform is RectTransform;
            GameObject go;
            try { go = new GameObject(src.name); }
            finally { Engine.s_CreatingRect = wasRect; }
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_IsPlaceholder = src.m_IsPlaceholder;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            CopyFields(src.transform, go.transform, map);
            foreach (var c in src.m_Components)
                if (!(c is Transform) && !c.m_Destroyed) map[c] = go.AddComponent(c.GetType());
            foreach (var child in src.transform.m_Children)
                if (!child.m_Destroyed) CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized.Fields(src.GetType()))
            {
                var v = Copy(f.GetValue(src), f.FieldType, map);
                // A UnityEvent field never takes the original's value, because Copy gives null for
                // it, so the copy keeps the new event its own component made, unlike Unity, which
                // copies an event's persistent listeners.
                if (v != null || !(f.GetValue(dst) is Events.UnityEventBase)) f.SetValue(dst, v);
            }
        }

        static object Copy(object v, Type t, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            // A delegate field ends up shared with the original, unlike Unity, which does not
            // serialize delegates and so leaves such a field in the copy as the new component set
            // it.
            if (v is string || t.IsPrimitive || t.IsEnum || v is Delegate) return v;
            if (v is Events.UnityEventBase) return null;
            var el = Serialized.ElementType(v.GetType());
            if (el != null)
            {
                var src = (IList)v;
                if (v is Array a)
                {
                    var na = Array.CreateInstance(el, a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), el, map), i);
                    return na;
                }
                var list = (IList)Activator.CreateInstance(v.GetType());
                foreach (var i in src) list.Add(Copy(i, el, map));
                return list;
            }
            var vt = v.GetType();
            // A struct is copied as it stands, so an engine-object reference inside it still
            // points at the original rather than into the copy, unlike Unity, which re-points
            // references inside serialized structs. An object of a class without [Serializable] is
            // shared with the original, where Unity leaves such a field as the new component set
            // it.
            if (vt.IsValueType || !Serialized.IsPlainClass(vt)) return v;
            var n = Activator.CreateInstance(vt, true);
            foreach (var f in Serialized.Fields(vt)) f.SetValue(n, Copy(f.GetValue(v), f.FieldType, map));
            return n;
        }
    }
}
