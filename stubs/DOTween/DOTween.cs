// Stand-in for DOTween (DG.Tweening), which works only inside Unity: linear tweens that the host
// advances with Time.deltaTime every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void DOSetter<in T>(T value);

    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16,
    }

    public class Tweener
    {
        public TweenCallback onComplete;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal UnityEngine.Object target;
        internal bool killed;

        /// <summary>Stops the tween; with complete, it jumps to its end and calls onComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (killed)
                return;
            killed = true;
            if (complete)
            {
                apply(1);
                onComplete?.Invoke();
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(float duration, Action<float> apply, UnityEngine.Object target)
        {
            var t = new Tweener { duration = duration, apply = apply, target = target };
            tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Progress is linear in k here, while DOTween itself eases new tweens with its default
        /// ease, OutQuad, unless another ease is set.
        /// </summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            Add(duration, k => setter(startValue + (endValue - startValue) * k), null);

        public static int KillAll(bool complete = false)
        {
            Tweener[] all = tweens.ToArray();
            tweens.Clear();
            foreach (Tweener t in all)
                t.Kill(complete);
            return all.Length;
        }

        internal static void Step(float dt)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (t.killed)
                    continue;
                if (!ReferenceEquals(t.target, null) && !t.target)
                {
                    t.killed = true;
                    continue;
                }
                t.elapsed += dt;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                try
                {
                    t.apply(k);
                    if (k >= 1)
                    {
                        t.killed = true;
                        t.onComplete?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode does: a tween whose target is gone is killed, with a warning.
                    t.killed = true;
                    Debug.LogWarning("DOTween: tween killed: " + e.Message);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return DOTween.Add(duration, k => target.position = Vector3.Lerp(from, endValue, k), target);
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            Quaternion from = target.rotation;
            // The axisConstraint argument is ignored, so the turn is free on every axis, while
            // DOTween's DOLookAt limits the rotation to the axis it names.
            Quaternion to = Quaternion.LookRotation(towards - target.position, up ?? Vector3.up);
            return DOTween.Add(duration, k => target.rotation = Quaternion.Slerp(from, to, k), target);
        }
    }
}
