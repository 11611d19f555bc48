// Stand-in for DOTween: the tweens that the scripts start, advanced on the engine's frame step and
// stopped when their target is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InExpo
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal static List<Tweener> active = new List<Tweener>();
        internal readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        /// <summary>
        /// With no SetEase, a tween in this stub runs linearly, whereas DOTween's default ease is
        /// OutQuad.
        /// </summary>
        Ease ease;
        int loops = 1;
        LoopType loopType;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            active.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // loops -1 repeats forever.
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tweener tween in active.ToArray())
            {
                if (tween.target == null || tween.Advance(deltaTime))
                {
                    active.Remove(tween);
                }
            }
        }

        // True once the last loop is done.
        bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            int loop = (int)(elapsed / duration);
            bool done = loops >= 0 && loop >= loops;
            if (done)
            {
                loop = loops - 1;
            }
            float t = done ? 1 : elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            apply(ease == Ease.InExpo ? (t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1))) : t);
            if (done)
            {
                onComplete?.Invoke();
            }
            return done;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            // The start value is read here when the tween is made, while DOTween reads it when the
            // tween starts on its first update.
            Vector3 from = target.localScale;
            return new Tweener(target, duration, t => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, t));
        }

        // Fast turns each angle the short way; FastBeyond360 turns the whole difference.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = target.eulerAngles, turn = endValue - from;
            if (mode == RotateMode.Fast)
            {
                turn = new Vector3(Shortest(turn.x), Shortest(turn.y), Shortest(turn.z));
            }
            return new Tweener(target, duration, t => target.rotation = Quaternion.Euler(from + turn * t));
        }

        // Stops the target's tweens where they stand, without their completion.
        public static int DOKill(this Component target) => Tweener.active.RemoveAll(t => t.target == target);

        static float Shortest(float angle) => ((angle % 360) + 540) % 360 - 180;

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            Color from = target.color;
            return new Tweener(target, duration, t => target.color = Color.Lerp(from, endValue, t));
        }
    }
}
