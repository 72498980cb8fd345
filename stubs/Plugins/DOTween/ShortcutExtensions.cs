// DOTween stand-in (not the real DOTween): the DO... shortcuts the game calls on engine objects
// (Transform, RectTransform, Graphic, Image, Text, CanvasGroup, Material), each a Tweener whose
// target is that object, plus DOComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random s_Random = new System.Random();

        #region Transform
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.position, e =>
            {
                var v = Vector3.LerpUnclamped(from, endValue, e);
                target.position = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
            });
        }

        /// <summary>
        /// DOTween's DOMoveY, DOLocalMove, DOLocalMoveY, DOAnchorPos and DOAnchorPosY also take a
        /// snapping flag; these stubs have none and never round.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.y, e =>
            {
                var p = target.position;
                p.y = Mathf.LerpUnclamped(from, endValue, e);
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localPosition, e => target.localPosition = Vector3.LerpUnclamped(from, endValue, e));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, e =>
            {
                var p = target.localPosition;
                p.y = Mathf.LerpUnclamped(from, endValue, e);
                target.localPosition = p;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localScale, e => target.localScale = Vector3.LerpUnclamped(from, endValue, e));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Fast: turns the world rotation the short way to the given angles. LocalAxisAdd: turns by the given angles about the local axes.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion from = Quaternion.identity;
            if (mode == RotateMode.LocalAxisAdd)
                return new Tweener(target, duration, () => from = target.rotation, e => target.rotation = from * Quaternion.Euler(endValue * e));
            var to = Quaternion.Euler(endValue);
            return new Tweener(target, duration, () => from = target.rotation, e => target.rotation = Quaternion.SlerpUnclamped(from, to, e));
        }

        /// <summary>Shakes the local rotation by up to the strength on each axis, vibrato times a second, calming down, back to the start at the end.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10)
        {
            Quaternion from = Quaternion.identity;
            // DOTween's DOShakeRotation also takes randomness and fadeOut settings. Here each axis
            // is drawn evenly within ±strength and the fade always applies, reaching zero at
            // offsets[n + 1], so the shake ends on the start rotation.
            int n = Math.Max(1, (int)(vibrato * duration));
            var offsets = new Vector3[n + 2];
            for (int i = 1; i <= n; i++)
            {
                float fade = 1f - (i - 1f) / n;
                offsets[i] = new Vector3(strength.x * Shake(), strength.y * Shake(), strength.z * Shake()) * fade;
            }
            return new Tweener(target, duration, () => from = target.localRotation, e =>
            {
                float f = Mathf.Clamp01(e) * (n + 1);
                int i = Math.Min((int)f, n);
                target.localRotation = from * Quaternion.Euler(Vector3.LerpUnclamped(offsets[i], offsets[i + 1], f - i));
            });
        }

        static float Shake() { lock (s_Random) return (float)(s_Random.NextDouble() * 2 - 1); }

        /// <summary>Moves from the current position through the waypoints, at an even pace along the way (CatmullRom: a smooth curve through them).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            // DOTween's DOPath also takes a path mode, a resolution and a gizmo colour. Here a
            // CatmullRom path is split by straight segment lengths, so its pace is even only along
            // the chords between waypoints.
            var points = new List<Vector3>();
            var ends = new List<float>();
            return new Tweener(target, duration, () =>
            {
                points.Add(target.position);
                points.AddRange(path);
                float total = 0f;
                for (int i = 1; i < points.Count; i++) ends.Add(total += Vector3.Distance(points[i - 1], points[i]));
            }, e =>
            {
                if (ends.Count == 0) return;
                float d = Mathf.Clamp01(e) * ends[ends.Count - 1];
                int s = 0;
                while (s < ends.Count - 1 && d > ends[s]) s++;
                float start = s == 0 ? 0f : ends[s - 1], len = ends[s] - start;
                float u = len > 0f ? (d - start) / len : 1f;
                Vector3 p1 = points[s], p2 = points[s + 1];
                if (pathType == PathType.Linear)
                {
                    target.position = Vector3.LerpUnclamped(p1, p2, u);
                    return;
                }
                Vector3 p0 = points[Math.Max(0, s - 1)], p3 = points[Math.Min(points.Count - 1, s + 2)];
                target.position = 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
            });
        }

        /// <summary>Completes every playing tween on this target (and every sequence holding one); answers how many.</summary>
        public static int DOComplete(this Component target)
        {
            // DOTween's DOComplete also takes a withCallbacks flag; this stub takes none.
            int count = 0;
            foreach (var t in TweenRunner.Playing())
                if (t.Targets(target) && t.m_Loops >= 0)
                {
                    t.Complete();
                    count++;
                }
            return count;
        }
        #endregion

        #region UI
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.anchoredPosition, e => target.anchoredPosition = from + (endValue - from) * e);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.anchoredPosition.y, e =>
            {
                var p = target.anchoredPosition;
                p.y = Mathf.LerpUnclamped(from, endValue, e);
                target.anchoredPosition = p;
            });
        }

        /// <summary>Fades the colour's alpha (Image, Text...).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, e =>
            {
                var c = target.color;
                c.a = Mathf.LerpUnclamped(from, endValue, e);
                target.color = c;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha, e => target.alpha = Mathf.LerpUnclamped(from, endValue, e));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0f;
            endValue = Mathf.Clamp01(endValue);
            return new Tweener(target, duration, () => from = target.fillAmount, e => target.fillAmount = Mathf.LerpUnclamped(from, endValue, e));
        }

        /// <summary>Types the new text over the old one, character by character (rich-text tags count as no characters).</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            // DOTween's DOText also takes a scramble mode and scramble characters; this one only
            // reveals the new text over the old.
            string from = "";
            endValue = endValue ?? "";
            int length = Visible(endValue, richTextEnabled);
            return new Tweener(target, duration, () => from = target.text, e =>
            {
                int n = (int)Math.Round(Mathf.Clamp01(e) * length);
                target.text = endValue.Substring(0, IndexAfter(endValue, n, richTextEnabled)) + from.Substring(IndexAfter(from, n, richTextEnabled));
            });
        }

        static int Visible(string s, bool rich) => rich ? IndexAfterCount(s, int.MaxValue).Value : s.Length;

        /// <summary>The index in s after n visible characters (and any tag that follows them).</summary>
        static int IndexAfter(string s, int n, bool rich) => rich ? IndexAfterCount(s, n).Key : Math.Min(n, s.Length);

        static KeyValuePair<int, int> IndexAfterCount(string s, int n)
        {
            int i = 0, seen = 0;
            while (i < s.Length)
            {
                if (s[i] == '<' && s.IndexOf('>', i) > i) { i = s.IndexOf('>', i) + 1; continue; }
                if (seen == n) break;
                seen++;
                i++;
            }
            return new KeyValuePair<int, int>(i, seen);
        }
        #endregion

        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.mainTextureOffset, e => target.mainTextureOffset = from + (endValue - from) * e);
        }
    }
}
