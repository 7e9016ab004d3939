// Stand-in for DOTween (DG.Tweening): tweens move their value linearly with the stand-in's clock
// and call their completion at the end. Not DOTween's code: written from the game's use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutCirc
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal object id;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal bool playing = true;
        internal bool killed;
        internal Action<float> apply;

        public TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored, so every tween here moves linearly, while DOTween shapes the
        /// progress by the chosen ease curve.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Transform target, float duration, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, apply = apply };
            DOTween.tweens.Add(t);
            return t;
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return To(target, duration, k => target.localPosition = new Vector3(target.localPosition.x, start + (endValue - start) * k, target.localPosition.z));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = target.eulerAngles;
            if (mode == RotateMode.Fast)
            {
                // The shortest way to the end orientation: whole turns are dropped.
                Vector3 turn = endValue - start;
                endValue = start + new Vector3(Shortest(turn.x), Shortest(turn.y), Shortest(turn.z));
            }
            return To(target, duration, k => target.eulerAngles = start + (endValue - start) * k);
        }

        static float Shortest(float degrees) => ((degrees % 360f) + 540f) % 360f - 180f;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return To(target, duration, k => target.localScale = start + (endValue - start) * k);
        }

        /// <summary>
        /// The complete flag is ignored: matching tweens are only marked killed. DOTween, when
        /// complete is true, first jumps them to their end values and calls their onComplete.
        /// </summary>
        public static int DOKill(this Transform target, bool complete = false)
        {
            List<Tween> found = DOTween.tweens.FindAll(t => t.target == target && !t.killed);
            found.ForEach(t => t.killed = true);
            return found.Count;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static int Play(object id) => Each(id, t => t.playing = true);
        public static int Pause(object id) => Each(id, t => t.playing = false);
        /// <summary>
        /// The complete flag is ignored here as well, unlike DOTween.
        /// </summary>
        public static int Kill(object id, bool complete = false) => Each(id, t => t.killed = true);

        static int Each(object id, Action<Tween> action)
        {
            List<Tween> found = tweens.FindAll(t => Equals(t.id, id) && !t.killed);
            found.ForEach(action);
            return found.Count;
        }

        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (!t.playing)
                {
                    continue;
                }
                t.elapsed += dt;
                t.apply(t.duration <= 0 ? 1f : Mathf.Clamp01(t.elapsed / t.duration));
                if (t.elapsed >= t.duration - 1e-4f)
                {
                    if (t.loops < 0 || --t.loops > 0)
                    {
                        t.elapsed = 0;
                        continue;
                    }
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }
}
