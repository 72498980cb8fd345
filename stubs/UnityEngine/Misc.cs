// Engine stand-in (not Unity): video, sprite atlases and the Android bridge. The phone is a device
// and gets a plain stand-in: AndroidJavaObject answers the calls a host or test registers (a plain
// phone brand and operator from the start), else the default value.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoClip : Object { public double length { get; set; } = 1.5; }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
        public double length => clip != null ? clip.length : 0;
    }
}

namespace UnityEngine.U2D
{
    /// <summary>A blank atlas: its file, where there is one, lists the sprite names, one a line.</summary>
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> m_Sprites = new List<Sprite>();

        public SpriteAtlas() { }

        internal SpriteAtlas(IEnumerable<string> names)
        {
            foreach (var n in names) m_Sprites.Add((Sprite)AssetLoader.Blank(typeof(Sprite), n));
        }

        public int spriteCount => m_Sprites.Count;

        public int GetSprites(Sprite[] sprites)
        {
            int n = Math.Min(sprites.Length, m_Sprites.Count);
            for (int i = 0; i < n; i++) sprites[i] = m_Sprites[i];
            return n;
        }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Not Unity's: what the stand-in phone answers, by "class.method" (or "method"). It carries a plain
        /// brand and operator (the phone's tool plug-in, as the SDK part asks it).</summary>
        public static readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>
        {
            { "cn.unity.vigorutils.VigorTools.getPhoneBrandAndroid", a => "StandIn" },
            { "cn.unity.vigorutils.VigorTools.getPhoneOperatorsAndroid", a => "StandIn Mobile" },
        };

        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        public string ClassName { get; }

        internal static T Answer<T>(string className, string methodName, object[] args)
        {
            if (Answers.TryGetValue(className + "." + methodName, out var f) || Answers.TryGetValue(methodName, out f))
                return (T)f(args);
            return default;
        }

        public T Call<T>(string methodName, params object[] args) => Answer<T>(ClassName, methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            var v = Answer<T>(ClassName, fieldName, null);
            if (v == null && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + fieldName);
            return v;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
