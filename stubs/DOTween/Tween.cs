// Stand-in for DOTween (DG.Tweening): Tween/Tweener, TweenCallback, Ease, LoopType, the chaining
// settings (OnComplete, SetEase, SetLoops) and the static DOTween class. Tweens are stepped by
// DG.Tweening.Core.TweenManager once a frame from UnityEngine.Engine.Animate.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InBack,
        OutBack,
        InOutBack,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool killed;
        /// <summary>Sets the target for a progress value: 0 = start, 1 = end (exactly).</summary>
        internal Action<float> apply;
        /// <summary>False for punch and shake: their progress is not eased.</summary>
        internal bool eased = true;
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply, bool eased = true)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            this.eased = eased;
            TweenManager.Add(this);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }
    }

    public static class DOTween
    {
        public static void Init()
        {
            TweenManager.Hook();
        }

        /// <summary>Drops every tween without callbacks (the host calls it on a reset).</summary>
        public static int KillAll()
        {
            return TweenManager.KillAll();
        }
    }
}
