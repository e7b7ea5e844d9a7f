// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the UI ones):
// the DO* methods the scripts call. Each captures its start value now and eases to the end value.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Kills the target's running tweens; their onComplete is not called.</summary>
        public static int DOKill(this Component target)
        {
            return TweenManager.Kill(target);
        }

        // ---- Transform ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            // The start value is read when the method is called, whereas DOTween reads it when the
            // tween starts, after any delay; the other DO* methods here do the same.
            Vector3 start = target.position;
            return new Tweener(target, duration, t => target.position = Lerp(start, endValue, t));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.position.x;
            return new Tweener(target, duration, t => target.position = WithX(target.position, Lerp(start, endValue, t)));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return new Tweener(target, duration, t => target.position = WithY(target.position, Lerp(start, endValue, t)));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return new Tweener(target, duration, t => target.localPosition = Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.x;
            return new Tweener(target, duration, t => target.localPosition = WithX(target.localPosition, Lerp(start, endValue, t)));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return new Tweener(target, duration, t => target.localPosition = WithY(target.localPosition, Lerp(start, endValue, t)));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.localScale;
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return new Tweener(target, duration, t => target.localScale = Lerp(start, end, t));
        }

        /// <summary>Sets eulerAngles, turning each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.eulerAngles;
            Vector3 delta = new Vector3(ShortAngle(start.x, endValue.x), ShortAngle(start.y, endValue.y), ShortAngle(start.z, endValue.z));
            return new Tweener(target, duration, t => target.eulerAngles = t == 1f ? endValue
                : new Vector3(start.x + delta.x * t, start.y + delta.y * t, start.z + delta.z * t));
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = target.localPosition;
            return new Tweener(target, duration, t => target.localPosition = t == 1f ? start : start + punch * Punch(t, vibrato, elasticity), false);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = target.localScale;
            return new Tweener(target, duration, t => target.localScale = t == 1f ? start : start + punch * Punch(t, vibrato, elasticity), false);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 start = target.localScale;
            // The randomness argument is ignored in this stub, and DOShakePosition ignores it too.
            // The wobble follows a fixed sine pattern, while DOTween shakes in random directions.
            return new Tweener(target, duration, t => target.localScale = t == 1f ? start : start + Shake(t, strength, vibrato, fadeOut, true), false);
        }

        // ---- Camera ----
        /// <summary>Shakes the camera's local x and y; z stays.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Transform tr = target.transform;
            Vector3 start = tr.localPosition;
            return new Tweener(target, duration, t => tr.localPosition = t == 1f ? start : start + Shake(t, strength, vibrato, fadeOut, false), false);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float start = target.orthographicSize;
            return new Tweener(target, duration, t => target.orthographicSize = Lerp(start, endValue, t));
        }

        // ---- Fades (alpha only) ----
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, t => target.color = WithAlpha(target.color, Lerp(start, endValue, t)));
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, t => target.color = WithAlpha(target.color, Lerp(start, endValue, t)));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, t => target.color = WithAlpha(target.color, Lerp(start, endValue, t)));
        }

        // ---- UI ----
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float start = target.fillAmount;
            return new Tweener(target, duration, t => target.fillAmount = Lerp(start, endValue, t));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float start = target.anchoredPosition.x;
            return new Tweener(target, duration, t => target.anchoredPosition = new Vector2(Lerp(start, endValue, t), target.anchoredPosition.y));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float start = target.anchoredPosition.y;
            return new Tweener(target, duration, t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Lerp(start, endValue, t)));
        }

        // ---- helpers: progress 1 gives the end value exactly; eased values may overshoot ----
        private static float Lerp(float a, float b, float t)
        {
            return t == 1f ? b : a + (b - a) * t;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return t == 1f ? b : new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        private static Vector3 WithX(Vector3 v, float x)
        {
            v.x = x;
            return v;
        }

        private static Vector3 WithY(Vector3 v, float y)
        {
            v.y = y;
            return v;
        }

        private static Color WithAlpha(Color c, float a)
        {
            c.a = a;
            return c;
        }

        private static float ShortAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : (d < -180f ? d + 360f : d);
        }

        /// <summary>Swings out towards the punch and back, dying away; elasticity scales the back swings.</summary>
        private static float Punch(float t, int vibrato, float elasticity)
        {
            float s = (float)System.Math.Sin(t * System.Math.PI * (vibrato + 1)) * (1f - t);
            return s < 0f ? s * elasticity : s;
        }

        /// <summary>A repeatable wobble (no random numbers, so the game's Random is untouched).</summary>
        private static Vector3 Shake(float t, float strength, int vibrato, bool fadeOut, bool withZ)
        {
            double a = t * System.Math.PI * 2 * vibrato;
            float k = strength * (fadeOut ? 1f - t : 1f);
            return new Vector3(k * (float)System.Math.Sin(a), k * (float)System.Math.Sin(a + 2.1), withZ ? k * (float)System.Math.Sin(a + 4.2) : 0f);
        }
    }
}
