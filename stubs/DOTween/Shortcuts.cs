/*
 * Stands in for DOTween's extension methods (DG.Tweening): ShortcutExtensions (Transform.DOMove,
 * DOScale, DOLocalMoveY, DOShakePosition), DOTweenModuleUI (CanvasGroup.DOFade,
 * RectTransform.DOAnchorPosX/Y, ScrollRect.DOVerticalNormalizedPos), TweenSettingsExtensions
 * (OnStart, OnUpdate, OnComplete, SetEase, SetDelay, Sequence.Append, AppendInterval) and
 * TweenExtensions.Kill. Only the overloads the game calls.
 */
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static TweenerCore<T, T, TOptions> To<T, TOptions>(UnityEngine.Object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp) where TOptions : struct
        {
            TweenerCore<T, T, TOptions> tween = new TweenerCore<T, T, TOptions>();
            tween.target = target;
            tween.hasTarget = true;
            tween.getter = getter;
            tween.setter = setter;
            tween.endValue = endValue;
            tween.duration = duration;
            tween.lerp = lerp;
            TweenRunner.Add(tween);
            return tween;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return a + (b - a) * t;
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To<Vector3, VectorOptions>(target, () => target.position, v => target.position = v, endValue, duration, Lerp);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To<Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        /// <summary>Moves only the local y; x and z stay as they are.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To<Vector3, VectorOptions>(target, () => target.localPosition, v =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, v.y, p.z);
            }, new Vector3(0f, endValue, 0f), duration, Lerp);
        }

        /// <summary>
        /// Shakes the position around where it was at the start: a new offset of up to strength in a
        /// direction from a seeded random source for each of the vibrato steps (shrinking to nothing
        /// when fadeOut), then puts the position back. randomness and snapping are not modelled.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            System.Random random = new System.Random(12345);
            Vector3 origin = Vector3.zero;
            int step = -1;
            Vector3 offset = Vector3.zero;
            TweenerCore<Vector3, Vector3, VectorOptions> tween = To<Vector3, VectorOptions>(target, () => origin = target.position, null, Vector3.zero, duration, Lerp);
            tween.custom = t =>
            {
                if (t >= 1f)
                {
                    target.position = origin;
                    return;
                }
                int s = (int)(t * Math.Max(1, vibrato));
                if (s != step)
                {
                    step = s;
                    double angle = random.NextDouble() * Math.PI * 2;
                    float amount = strength * (fadeOut ? 1f - t : 1f);
                    offset = new Vector3((float)Math.Cos(angle) * amount, (float)Math.Sin(angle) * amount, 0f);
                }
                target.position = origin + offset;
            };
            return tween;
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.To<float, FloatOptions>(target, () => target.alpha, v => target.alpha = v, endValue, duration, ShortcutExtensions.Lerp);
        }

        /// <summary>Moves only anchoredPosition.x.</summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.To<Vector2, VectorOptions>(target, () => target.anchoredPosition, v =>
            {
                target.anchoredPosition = new Vector2(v.x, target.anchoredPosition.y);
            }, new Vector2(endValue, 0f), duration, ShortcutExtensions.Lerp);
        }

        /// <summary>Moves only anchoredPosition.y.</summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.To<Vector2, VectorOptions>(target, () => target.anchoredPosition, v =>
            {
                target.anchoredPosition = new Vector2(target.anchoredPosition.x, v.y);
            }, new Vector2(0f, endValue), duration, ShortcutExtensions.Lerp);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping)
        {
            return ShortcutExtensions.To<float, FloatOptions>(target, () => target.verticalNormalizedPosition, v =>
            {
                target.verticalNormalizedPosition = snapping ? (float)Math.Round(v) : v;
            }, endValue, duration, ShortcutExtensions.Lerp);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Values always move linearly, the one ease the game asks for.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>Plays the tween after what the sequence holds; the tween no longer runs by itself.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AddInterval(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is, without calling OnComplete; with complete, sets it to its end and calls OnComplete first.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                if (complete && !t.killed && !t.done)
                {
                    t.elapsed = t.delay + t.duration;
                    t.Advance(0f);
                }
                t.killed = true;
            }
        }
    }
}
