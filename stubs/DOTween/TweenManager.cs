// Stand-in for DOTween's core (DG.Tweening.Core): the list of running tweens, stepped once a frame
// from UnityEngine.Engine.Animate by scaled Time.deltaTime, and the ease curves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static bool _hooked;

        internal static void Hook()
        {
            if (!_hooked)
            {
                _hooked = true;
                Engine.Animate += Step;
                Engine.Resetting += () => KillAll();
            }
        }

        internal static void Add(Tween t)
        {
            Hook();
            _tweens.Add(t);
        }

        internal static int KillAll()
        {
            int n = _tweens.Count;
            foreach (Tween t in _tweens)
            {
                t.killed = true;
            }
            _tweens.Clear();
            return n;
        }

        internal static int Kill(UnityEngine.Object target)
        {
            List<Tween> hit = _tweens.FindAll(t => t.target == target);
            foreach (Tween t in hit)
            {
                t.killed = true;
            }
            _tweens.RemoveAll(t => t.killed);
            return hit.Count;
        }

        // Tweens added while stepping are not in the snapshot: they start on the next step.
        private static void Step()
        {
            float dt = Time.deltaTime;
            Tween[] snapshot = _tweens.ToArray();
            foreach (Tween t in snapshot)
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.target == null)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    Advance(t, dt);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogException(e);
                }
            }
            _tweens.RemoveAll(t => t.killed);
        }

        private static void Advance(Tween t, float dt)
        {
            t.elapsed += dt;
            // The small margin lets n frames of 1/60 s reach n/60 s despite float sums.
            if (t.loops > 0 && t.elapsed + 1e-5f >= t.duration * t.loops)
            {
                bool backward = t.loopType == LoopType.Yoyo && (t.loops - 1) % 2 == 1;
                t.apply(backward ? 0f : 1f);
                t.killed = true;
                TweenCallback cb = t.onComplete;
                if (cb != null)
                {
                    cb();
                }
                return;
            }
            if (t.duration <= 0f)
            {
                return;
            }
            int loop = (int)(t.elapsed / t.duration);
            float frac = (t.elapsed - loop * t.duration) / t.duration;
            if (t.loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                frac = 1f - frac;
            }
            t.apply(t.eased ? Evaluate(t.ease, frac) : frac);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    return t * t * ((s + 1f) * t - s);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                // Every ease not listed above falls back to the OutQuad curve here, while DOTween
                // computes each Ease type with its own formula.
                default:
                    return -t * (t - 2f);
            }
        }
    }
}
