// DOTween stand-in (not the real DOTween): tweens, sequences and the runner that moves them with
// the engine's frame loop. Each tween waits out its delay, captures its start value, moves to its
// end value over its duration by its ease, sets the end value, then runs OnComplete; sequences
// play their nested tweens one after another; loops restart; a tween whose target object was
// destroyed stops silently. Only the members this project calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum RotateMode { Fast, LocalAxisAdd }

    public enum PathType { Linear, CatmullRom }

    public abstract class Tween
    {
        internal object m_Target;
        internal float m_Delay, m_Duration, m_Elapsed;
        internal int m_Loops = 1;
        internal Ease m_Ease;
        internal TweenCallback m_OnComplete, m_OnUpdate, m_OnPlay;
        internal Sequence m_Parent;
        internal bool m_Killed, m_Complete, m_Started, m_StartupDone;
        internal int m_CompletedLoops;

        /// <summary>Stops the tween where it is (or at its end, with complete); its OnComplete runs only when completing.</summary>
        public void Kill(bool complete = false)
        {
            if (m_Killed) return;
            if (complete) Complete();
            m_Killed = true;
        }

        /// <summary>Sends the tween to its end at once, running the callbacks it had still to run (no effect on infinite loops).</summary>
        public void Complete()
        {
            if (m_Killed || m_Complete || m_Loops < 0) return;
            Goto(float.PositiveInfinity);
        }

        /// <summary>The time the tween takes inside a sequence: its delay and its loops (an infinite loop counts once).</summary>
        internal float Span => m_Delay + m_Duration * Math.Max(1, m_Loops);

        /// <summary>Moves the tween to a time counted from its own start (delay included).</summary>
        internal void Goto(float pos)
        {
            if (m_Killed || m_Complete || pos < m_Delay) return;
            if (!m_Started)
            {
                m_Started = true;
                if (!m_StartupDone)
                {
                    m_StartupDone = true;
                    Startup();
                }
                m_OnPlay?.Invoke();
                if (m_Killed || m_Complete) return;
            }
            float p = pos - m_Delay;
            bool infinite = m_Loops < 0 && m_Parent == null;
            int loops = Math.Max(1, m_Loops);
            if (m_Duration <= 0f || !infinite && p >= m_Duration * loops)
            {
                while (m_Duration > 0f && m_CompletedLoops < loops - 1)
                {
                    ApplyAt(m_Duration, true);
                    m_CompletedLoops++;
                    RestartLoop();
                    if (m_Killed || m_Complete) return;
                }
                ApplyAt(m_Duration, true);
                if (m_Killed || m_Complete) return;
                m_OnUpdate?.Invoke();
                m_Complete = true;
                m_OnComplete?.Invoke();
                if (m_Parent == null) m_Killed = true;
                return;
            }
            int index = (int)(p / m_Duration);
            while (m_CompletedLoops < index)
            {
                ApplyAt(m_Duration, true);
                m_CompletedLoops++;
                RestartLoop();
                if (m_Killed || m_Complete) return;
            }
            ApplyAt(p - index * m_Duration, false);
            if (!m_Killed && !m_Complete) m_OnUpdate?.Invoke();
        }

        /// <summary>Captures the start value (once, when the tween first plays).</summary>
        internal abstract void Startup();

        /// <summary>Shows the tween at a time inside one loop; atEnd means the loop's end exactly.</summary>
        internal abstract void ApplyAt(float time, bool atEnd);

        /// <summary>A new loop begins (Restart loops).</summary>
        internal virtual void RestartLoop() { }

        /// <summary>Back to the state before playing, keeping the captured start value (a looping sequence replays it).</summary>
        internal virtual void Rewind()
        {
            m_Complete = m_Started = false;
            m_CompletedLoops = 0;
            if (m_StartupDone) ApplyAt(0f, false);
        }

        internal abstract bool TargetGone();

        internal abstract bool Targets(object target);

        internal static bool IsDestroyed(object target) => target is UnityEngine.Object o && (object)o != null && o == null;
    }

    /// <summary>A tween of one value: the start is read when it first plays, each frame sets the eased value.</summary>
    public class Tweener : Tween
    {
        readonly Action m_Capture;
        readonly Action<float> m_Set;

        internal Tweener(object target, float duration, Action capture, Action<float> set)
        {
            m_Target = target;
            m_Duration = duration;
            m_Ease = Ease.OutQuad;
            m_Capture = capture;
            m_Set = set;
            TweenRunner.Add(this);
        }

        internal override void Startup() => m_Capture?.Invoke();

        internal override void ApplyAt(float time, bool atEnd)
        {
            float t = atEnd || m_Duration <= 0f ? 1f : Mathf.Clamp01(time / m_Duration);
            m_Set(EaseCurves.Evaluate(m_Ease, t));
        }

        internal override bool TargetGone() => IsDestroyed(m_Target);

        internal override bool Targets(object target) => ReferenceEquals(m_Target, target);
    }

    /// <summary>Nested tweens laid out on one timeline; the sequence plays them as its time passes.</summary>
    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
        }

        readonly List<Item> m_Items = new List<Item>();

        internal Sequence()
        {
            m_Ease = Ease.Linear;
            TweenRunner.Add(this);
        }

        /// <summary>Adds a tween at the end of the sequence; it starts when the ones before it have finished.</summary>
        public Sequence Append(Tween t)
        {
            t.m_Parent = this;
            m_Items.Add(new Item { at = m_Duration, tween = t });
            m_Duration += t.Span;
            return this;
        }

        internal override void Startup() { }

        /// <summary>Also callable on a sequence where DG.Tweening's extensions are not in scope.</summary>
        public Sequence OnComplete(TweenCallback action) { m_OnComplete = action; return this; }

        internal override void ApplyAt(float time, bool atEnd)
        {
            float t = atEnd || m_Duration <= 0f || m_Ease == Ease.Linear ? time : EaseCurves.Evaluate(m_Ease, time / m_Duration) * m_Duration;
            foreach (var item in m_Items.ToArray())
            {
                if (m_Killed || m_Complete) return;
                if (atEnd) item.tween.Goto(float.PositiveInfinity);
                else if (t >= item.at) item.tween.Goto(t - item.at);
            }
        }

        internal override void RestartLoop()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--) m_Items[i].tween.Rewind();
        }

        internal override void Rewind()
        {
            m_Complete = m_Started = false;
            m_CompletedLoops = 0;
            RestartLoop();
        }

        internal override bool TargetGone()
        {
            foreach (var item in m_Items)
                if (!item.tween.m_Complete && !item.tween.m_Killed && item.tween.TargetGone()) return true;
            return false;
        }

        internal override bool Targets(object target)
        {
            foreach (var item in m_Items) if (item.tween.Targets(target)) return true;
            return false;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(), e => setter(Mathf.LerpUnclamped(from, endValue, e)));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new Tweener(null, duration, () => from = getter(), e => setter((int)Math.Round(from + (endValue - from) * (double)e)));
        }

        /// <summary>A tween of a value that lives nowhere: the setter receives it.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, null, e => setter(Mathf.LerpUnclamped(startValue, endValue, e)));
        }
    }

    /// <summary>The settings and callbacks, chained as the game writes them (each returns the tween).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }

        /// <summary>-1 loops for ever; each loop restarts from the start value.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops == 0 ? 1 : loops; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.m_OnUpdate = action; return t; }

        /// <summary>Runs when the tween starts playing, after its delay.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.m_OnPlay = action; return t; }
    }

    /// <summary>Moves the root tweens each frame by Time.deltaTime; lives on a kept object made on demand.</summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner s_Instance;
        readonly List<Tween> m_Tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (s_Instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<TweenRunner>();
            }
            s_Instance.m_Tweens.Add(t);
        }

        /// <summary>The root tweens now playing (those not nested in a sequence).</summary>
        internal static IEnumerable<Tween> Playing()
        {
            if (s_Instance == null) yield break;
            foreach (var t in s_Instance.m_Tweens.ToArray())
                if (!t.m_Killed && t.m_Parent == null) yield return t;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in m_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_Parent != null) continue;
                if (t.TargetGone())
                {
                    t.m_Killed = true;
                    continue;
                }
                try
                {
                    t.m_Elapsed += dt;
                    t.Goto(t.m_Elapsed);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.m_Killed = true;
                }
            }
            m_Tweens.RemoveAll(t => t.m_Killed || t.m_Parent != null);
        }
    }
}
