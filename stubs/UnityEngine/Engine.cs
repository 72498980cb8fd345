// Engine stand-in (not Unity): the frame loop that plays Unity's part. Life cycle messages found by
// name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines,
// Invoke, Destroy at the end of the frame, simulated time, scenes built by host-registered
// builders, and the physics events that a host delivers. Not a Unity API: the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Simulated seconds per frame; FixedUpdate runs once per frame at this step.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static readonly HashSet<Object> s_KeptObjects = new HashSet<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<float, Object>> s_DelayedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly List<KeyValuePair<GameObject, GameObject>> s_Overlaps = new List<KeyValuePair<GameObject, GameObject>>();
        static readonly List<Behaviour> s_Pending = new List<Behaviour>();
        static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static string s_PendingScene;
        static readonly List<AsyncOperation> s_PendingSceneOps = new List<AsyncOperation>();
        static int s_Batch;
        static float s_FixedAccum;
        static bool s_Paused;
        internal static bool s_CreatingAsset, s_CreatingRect;
        internal static int s_Phase;

        internal class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time, repeat;
        }

        /// <summary>Set when the game calls Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers what a scene holds: the host builds its objects, as Unity loads a saved scene.</summary>
        public static void RegisterScene(string name, Action builder) { s_SceneBuilders[name] = builder; }

        /// <summary>Creates objects as one batch: Awake/OnEnable run after the builder, as in a loaded scene or prefab.</summary>
        public static void Batch(Action build)
        {
            s_Batch++;
            try { build(); }
            finally { EndBatch(); }
        }

        internal static void EndBatch()
        {
            if (--s_Batch > 0) return;
            while (s_Pending.Count > 0)
            {
                var list = s_Pending.ToArray();
                s_Pending.Clear();
                foreach (var b in list) Wake(b);
            }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs frames until the condition holds or the simulated time runs out; answers the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Step();
            }
            return true;
        }

        /// <summary>One frame: Start, FixedUpdate and the bodies, Update, Invoke, coroutines, LateUpdate, end of frame;
        /// none while the app is in the background.</summary>
        public static void Step()
        {
            if (s_Paused) return;
            Time.Advance(FrameTime);
            foreach (var b in Behaviours())
                if (b.m_Awoken && !b.m_Started && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    Call(b, "Start");
                }
            s_FixedAccum += Time.deltaTime;
            while (s_FixedAccum >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedAccum -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var b in Behaviours()) if (b.m_Started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
                foreach (var go in s_Objects.ToArray())
                    if (go.activeInHierarchy) go.GetComponent<Rigidbody>()?.Integrate(Time.fixedDeltaTime);
                TriggerStays();
                RunCoroutines(1);
            }
            foreach (var b in Behaviours()) if (b.m_Started && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines(0);
            foreach (var b in Behaviours()) if (b.m_Started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunCoroutines(2);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            for (int i = s_DelayedDestroys.Count - 1; i >= 0; i--)
                if (s_DelayedDestroys[i].Key <= Time.time)
                {
                    s_DestroyQueue.Add(s_DelayedDestroys[i].Value);
                    s_DelayedDestroys.RemoveAt(i);
                }
            while (s_DestroyQueue.Count > 0)
            {
                var list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (s_PendingScene != null) LoadPendingScene();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            PlayerPrefs.Flush();
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            foreach (var go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components.ToArray())
                    if (c is Behaviour b && !b.m_Destroyed) yield return b;
            }
        }

        #region life cycle
        internal static void OnComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (s_Batch > 0) s_Pending.Add(b);
            else Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) CallEnable(b);
        }

        internal static void CallEnable(Behaviour b)
        {
            if (b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = true;
            Call(b, "OnEnable");
        }

        internal static void CallDisable(Behaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Call(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (var g in go.Walk(false).ToArray())
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b)
                    {
                        if (s_Batch > 0) s_Pending.Add(b);
                        else Wake(b);
                    }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in go.Walk(true).ToArray())
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b)
                    {
                        CallDisable(b);
                        if (b is MonoBehaviour m) StopCoroutines(m, x => true);
                    }
        }

        internal static void DestroyLater(Object o, float t) { s_DelayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, o)); }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                var all = go.Walk(true).ToArray();
                if (go.activeInHierarchy)
                    foreach (var g in all)
                        foreach (var c in g.m_Components.ToArray())
                            if (c is Behaviour b) CallDisable(b);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Call(b, "OnDestroy");
                go.transform.parent?.m_Children.Remove(go.transform);
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                        if (c is MonoBehaviour m) ForgetBehaviour(m);
                    }
                    g.m_Destroyed = true;
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    CallDisable(b);
                    if (b.m_Awoken) Call(b, "OnDestroy");
                }
                c.m_Destroyed = true;
                c.gameObject?.m_Components.Remove(c);
                if (c is MonoBehaviour m) ForgetBehaviour(m);
            }
            else
            {
                o.m_Destroyed = true;
                s_KeptObjects.Remove(o);
            }
        }

        static void ForgetBehaviour(MonoBehaviour m)
        {
            StopCoroutines(m, x => true);
            s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
        }
        #endregion

        #region messages
        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (s_Messages)
            {
                if (s_Messages.TryGetValue((type, name), out var m)) return m;
                for (var t = type; m == null && t != null && t != typeof(object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && !x.IsGenericMethodDefinition)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                s_Messages[(type, name)] = m;
                return m;
            }
        }

        /// <summary>Calls a message by name; a coroutine-shaped message starts as a coroutine. Exceptions are logged, as Unity does.</summary>
        internal static bool Send(Behaviour b, string name, object[] args)
        {
            var m = FindMessage(b.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object[] a = ps.Length == 0 ? null : args != null && args.Length == ps.Length ? args : ps.Select((p, i) => args != null && i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
                var r = m.Invoke(b, a);
                if (r is IEnumerator e && b is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        internal static void Call(Behaviour b, string name) { Send(b, name, null); }

        /// <summary>Sends a message to each behaviour on an object.</summary>
        public static void SendAll(GameObject go, string name, params object[] args)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is Behaviour b && !b.m_Destroyed && (b.isActiveAndEnabled || name.StartsWith("OnRect"))) Send(b, name, args);
        }

        /// <summary>What physics reports of a collision between two objects (both sides hear it).</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            SendAll(a, "OnCollisionEnter", new Collision(b, a));
            SendAll(b, "OnCollisionEnter", new Collision(a, b));
        }

        /// <summary>What physics reports when two objects' colliders overlap, one being a trigger (both sides hear it);
        /// the overlap lasts, with OnTriggerStay each fixed step, until TriggerExit.</summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            if (!s_Overlaps.Any(p => p.Key == a && p.Value == b || p.Key == b && p.Value == a)) s_Overlaps.Add(new KeyValuePair<GameObject, GameObject>(a, b));
            SendAll(a, "OnTriggerEnter", ColliderOf(b));
            SendAll(b, "OnTriggerEnter", ColliderOf(a));
        }

        /// <summary>What physics reports when the overlap ends.</summary>
        public static void TriggerExit(GameObject a, GameObject b)
        {
            s_Overlaps.RemoveAll(p => p.Key == a && p.Value == b || p.Key == b && p.Value == a);
            SendAll(a, "OnTriggerExit", ColliderOf(b));
            SendAll(b, "OnTriggerExit", ColliderOf(a));
        }

        static void TriggerStays()
        {
            s_Overlaps.RemoveAll(p => p.Key == null || p.Value == null);
            foreach (var p in s_Overlaps.ToArray())
                if (p.Key.activeInHierarchy && p.Value.activeInHierarchy)
                {
                    SendAll(p.Key, "OnTriggerStay", ColliderOf(p.Value));
                    SendAll(p.Value, "OnTriggerStay", ColliderOf(p.Key));
                }
        }

        /// <summary>
        /// An object without a collider gets a SphereCollider added just so that it can be
        /// reported; Unity adds no component when it reports physics events.
        /// </summary>
        internal static Collider ColliderOf(GameObject go) => go.GetComponent<Collider>() ?? go.AddComponent<SphereCollider>();

        /// <summary>The app going to (true) or coming back from (false) the background.</summary>
        public static void Pause(bool paused)
        {
            s_Paused = paused;
            foreach (var b in Behaviours().ToArray()) Send(b, "OnApplicationPause", new object[] { paused });
            foreach (var b in Behaviours().ToArray()) Send(b, "OnApplicationFocus", new object[] { !paused });
        }

        /// <summary>The app quitting: OnApplicationQuit, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            // Unlike Unity's Application.Quit, which closes the player, this returns normally.
            // Only Run stops stepping, because it checks QuitRequested, while Step and RunUntil
            // still advance frames.
            foreach (var b in Behaviours().ToArray()) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }
        #endregion

        #region coroutines and invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            s_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines)
                if (ReferenceEquals(c.m_Owner, owner) && which(c)) c.m_Done = true;
        }

        static void RunCoroutines(int phase)
        {
            s_Phase = phase;
            foreach (var c in s_Coroutines.ToArray())
                if (!c.m_Done && c.CanResume(phase)) c.Advance();
            s_Phase = 0;
        }

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (i.time > Time.time || !s_Invokes.Contains(i)) continue;
                if (Object.IsNull(i.owner)) { s_Invokes.Remove(i); continue; }
                if (i.repeat > 0) i.time += i.repeat;
                else s_Invokes.Remove(i);
                if (!Send(i.owner, i.method, null))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }
        #endregion

        #region scenes
        internal static void RequestScene(string name, AsyncOperation op)
        {
            s_PendingScene = name;
            if (op != null) s_PendingSceneOps.Add(op);
        }

        static void LoadPendingScene()
        {
            var name = s_PendingScene;
            s_PendingScene = null;
            foreach (var go in s_Objects.ToArray())
                if (go.transform.parent == null && !go.m_DontDestroy && !go.m_IsAsset) DestroyNow(go);
            SceneManager.s_Active = new Scene(name);
            if (s_SceneBuilders.TryGetValue(name, out var builder) || s_SceneBuilders.TryGetValue(name.Split('/').Last(), out builder))
                Batch(builder);
            else
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            var ops = s_PendingSceneOps.ToArray();
            s_PendingSceneOps.Clear();
            foreach (var op in ops) op.Finish();
            SceneManager.RaiseLoaded();
        }
        #endregion

        /// <summary>Destroys every object, clears the queues and restarts the clock (between tests).</summary>
        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray()) if (go.transform.parent == null && !go.m_IsAsset) DestroyNow(go);
            s_Objects.Clear();
            s_DestroyQueue.Clear();
            s_DelayedDestroys.Clear();
            s_Overlaps.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Pending.Clear();
            s_KeptObjects.Clear();
            s_PendingScene = null;
            s_Batch = 0;
            s_Paused = false;
            QuitRequested = false;
            Time.Reset();
            Resources.ClearCache();
        }

        /// <summary>The scene's objects, for a host that prints them.</summary>
        public static IEnumerable<GameObject> Roots() => s_Objects.Where(g => !g.m_Destroyed && !g.m_IsAsset && g.transform.parent == null).ToArray();
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advances by the simulated frame step in Advance, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        public bool isDone => m_Done || IsDoneNow();
        public event Action<AsyncOperation> completed;
        protected virtual bool IsDoneNow() => false;
        internal void Finish()
        {
            m_Done = true;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        int m_Wait, m_Frame, m_YieldPhase;
        float m_Until;
        object m_On;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Root = routine;
            m_Stack.Push(routine);
        }

        internal void Stop() { m_Done = true; }

        // m_Wait: 0 next frame, 1 seconds, 2 end of frame, 3 fixed update, 4 another coroutine, 5 async operation.
        internal bool CanResume(int phase)
        {
            if (Object.IsNull(m_Owner)) { m_Done = true; return false; }
            switch (m_Wait)
            {
                case 0: return phase == 0 && Time.frameCount > m_Frame;
                case 1: return phase == 0 && Time.frameCount > m_Frame && Time.time >= m_Until;
                case 2: return phase == 2 && (Time.frameCount > m_Frame || m_YieldPhase != 2);
                case 3: return phase == 1 && (Time.frameCount > m_Frame || m_YieldPhase != 1);
                case 4: return phase == 0 && ((Coroutine)m_On).m_Done;
                default: return phase == 0 && ((AsyncOperation)m_On).isDone;
            }
        }

        internal void Advance()
        {
            while (!m_Done)
            {
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_Done = true;
                    return;
                }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { m_Done = true; return; }
                    continue;
                }
                var y = top.Current;
                m_Frame = Time.frameCount;
                m_YieldPhase = Engine.s_Phase;
                switch (y)
                {
                    case WaitForSeconds w: m_Wait = 1; m_Until = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: m_Wait = 2; return;
                    case WaitForFixedUpdate _: m_Wait = 3; return;
                    case Coroutine c: m_Wait = 4; m_On = c; return;
                    case AsyncOperation op: m_Wait = 5; m_On = op; return;
                    case IEnumerator e: m_Stack.Push(e); continue;
                    default: m_Wait = 0; return;
                }
            }
        }
    }
}
