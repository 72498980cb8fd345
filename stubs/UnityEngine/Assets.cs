// Engine stand-in (not Unity): assets from the data files under Application.dataPath. A
// ScriptableObject comes from its JSON file (Unity's field rules), a TextAsset from its file, art
// is a blank placeholder named after its path (a sprite atlas file lists its sprite names, one a
// line), and a prefab is a placeholder GameObject (see Placeholders.cs). Resources.Load,
// AssetBundle and the editor's AssetDatabase all load here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            // Unlike Unity, where CreateInstance runs Awake and then OnEnable, no message runs
            // here; an asset loaded from its file gets one later through Enable.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }

        internal void Enable()
        {
            // Only one message runs, OnEnable if the type has it and otherwise Awake, where Unity
            // runs Awake and then OnEnable; an exception inside it is logged and loading goes on.
            var m = Engine.FindMessage(GetType(), "OnEnable") ?? Engine.FindMessage(GetType(), "Awake");
            try { m?.Invoke(this, null); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(Application.dataPath, "Resources");
            var dir = Path.GetDirectoryName(Path.Combine(folder, path));
            var name = Path.GetFileName(path);
            string found = null;
            if (Directory.Exists(dir))
                found = Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                    .OrderBy(f => AssetLoader.Preference(systemTypeInstance, Path.GetExtension(f))).FirstOrDefault();
            // Where no file matches, the path goes on without an extension, so an art type such as
            // Sprite still loads as a blank placeholder, whereas Unity's Resources.Load returns
            // null for a missing asset.
            var assetPath = found != null ? "Assets/Resources/" + path + Path.GetExtension(found) : "Assets/Resources/" + path;
            return AssetLoader.Load(assetPath, systemTypeInstance);
        }

        internal static void ClearCache() => AssetLoader.ClearCache();
    }

    /// <summary>Loads an asset by its project path ("Assets/..."), once: later loads answer the same object.</summary>
    public static class AssetLoader
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly Dictionary<string, Type> s_ArtExt = new Dictionary<string, Type>
        {
            { ".png", typeof(Sprite) }, { ".jpg", typeof(Sprite) }, { ".tga", typeof(Sprite) }, { ".psd", typeof(Sprite) },
            { ".mat", typeof(Material) }, { ".shader", typeof(Shader) }, { ".mp3", typeof(AudioClip) }, { ".wav", typeof(AudioClip) },
            { ".ogg", typeof(AudioClip) }, { ".ttf", typeof(Font) }, { ".spriteatlas", typeof(U2D.SpriteAtlas) },
            { ".controller", typeof(RuntimeAnimatorController) }, { ".mp4", typeof(Video.VideoClip) }, { ".unity", typeof(Object) }
        };

        internal static int Preference(Type type, string ext)
        {
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type)) return ext == ".prefab" ? 0 : 1;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return ext == ".asset" ? 0 : 1;
            if (type == typeof(TextAsset)) return s_TextExt.Contains(ext) ? 0 : 1;
            return 0;
        }

        public static string FullPath(string assetPath)
        {
            var rel = assetPath.Replace('\\', '/');
            rel = rel.StartsWith("Assets/") ? rel.Substring(7) : rel;
            return Path.Combine(Application.dataPath, rel);
        }

        public static T Load<T>(string assetPath) where T : Object => Load(assetPath, typeof(T)) as T;

        public static Object Load(string assetPath, Type type)
        {
            if (type == null || type == typeof(object)) type = typeof(Object);
            var file = FullPath(assetPath);
            var ext = Path.GetExtension(assetPath).ToLowerInvariant();
            var key = file + "|" + (ext == "" ? type.FullName : "");
            Object asset;
            lock (s_Cache)
                if (!s_Cache.TryGetValue(key, out asset) || asset == null)
                {
                    asset = Create(assetPath, file, ext, type);
                    if (asset != null) s_Cache[key] = asset;
                }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return asset != null && (type.IsInstanceOfType(asset) || asset is GameObject && type == typeof(Object)) ? asset : null;
        }

        static Object Create(string assetPath, string file, string ext, Type type)
        {
            bool exists = File.Exists(file);
            var name = Path.GetFileNameWithoutExtension(assetPath);
            if (ext == ".prefab" || typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
                return Placeholders.Prefab(assetPath, exists ? file : null);
            if (ext == ".asset" || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!exists) return null;
                var json = File.ReadAllText(file);
                var t = typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract ? type : JsonUtility.ScriptType(json);
                if (t == null) { Debug.LogError("The asset " + assetPath + " names no m_Script"); return null; }
                var so = ScriptableObject.CreateInstance(t);
                so.name = name;
                JsonUtility.FromJsonOverwrite(json, so);
                so.Enable();
                return so;
            }
            if (type == typeof(TextAsset) || s_TextExt.Contains(ext))
                return exists ? new TextAsset(File.ReadAllBytes(file)) { name = name } : null;
            var artType = typeof(Object) != type ? type : s_ArtExt.TryGetValue(ext, out var t2) ? t2 : null;
            if (artType == null || artType == typeof(Object)) return null;
            if (ext == ".spriteatlas" && exists && artType == typeof(U2D.SpriteAtlas))
                return new U2D.SpriteAtlas(File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0)) { name = assetPath };
            return Blank(artType, name);
        }

        /// <summary>A blank placeholder of an art type (Sprite, Texture, AudioClip, Material, Shader, SpriteAtlas...), named as Unity names an asset: after its file.</summary>
        public static Object Blank(Type type, string name)
        {
            Object o;
            if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
            else if (type == typeof(Material)) o = new Material(Shader.Find(name));
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = type.IsAbstract ? null : ScriptableObject.CreateInstance(type);
            else if (type.IsAbstract || type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            if (o != null) o.name = name;
            return o;
        }

        internal static void ClearCache() { lock (s_Cache) s_Cache.Clear(); }
    }

    /// <summary>A bundle file lists the asset paths it holds, one a line; its assets load from the data files.</summary>
    public class AssetBundle : Object
    {
        readonly List<string> m_Assets = new List<string>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            var b = new AssetBundle { name = Path.GetFileName(path) };
            b.m_Assets.AddRange(File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0));
            return b;
        }

        string Find(string name) => m_Assets.FirstOrDefault(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(a), name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(a), name, StringComparison.OrdinalIgnoreCase));

        public Object LoadAsset(string name, Type type)
        {
            var path = Find(name);
            return path == null ? null : AssetLoader.Load(path, type);
        }

        /// <summary>
        /// The argument is ignored and assets already loaded stay in the shared cache, whereas
        /// Unity's Unload(true) destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}

namespace UnityEditor
{
    /// <summary>Stand-in for the editor's asset database: loads by project path.</summary>
    public static class AssetDatabase
    {
        /// <summary>
        /// As with Resources.Load here, a path with no file can still give a blank art placeholder,
        /// where the editor returns null.
        /// </summary>
        public static UnityEngine.Object LoadAssetAtPath(string assetPath, Type type) => UnityEngine.AssetLoader.Load(assetPath, type);
    }
}
