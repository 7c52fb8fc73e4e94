// A small working replacement for the DOTween tween library (DG.Tweening): tweens that move a value over time with
// an ease, run each frame and die with their target.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Five eases only; DG.Tweening's Ease has many more, and OutBack here always overshoots by the
    /// default 1.70158 with no way to change it.
    /// </summary>
    public enum Ease { Linear, InCirc, OutBack, InOutQuad, OutQuad }

    public static class ShortcutExtensions
    {
        public static TweenerCore DOFade(this SpriteRenderer target, float endValue, float duration)
            => Float(target, () => target.color.a, a => target.color.a = a, endValue, duration);

        public static TweenerCore DOFade(this Graphic target, float endValue, float duration)
            => Float(target, () => target.color.a, a => target.color.a = a, endValue, duration);

        public static TweenerCore DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static TweenerCore DOFillAmount(this Image target, float endValue, float duration)
            => Float(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);

        public static TweenerCore DOScale(this Transform target, float endValue, float duration)
            => new TweenerCore(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);

        public static TweenerCore DOMove(this Transform target, Vector3 endValue, float duration)
            => new TweenerCore(target, () => target.position, v => target.position = v, endValue, duration);

        public static TweenerCore DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
            => new TweenerCore(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);

        static TweenerCore Float(Component target, Func<float> get, Action<float> set, float endValue, float duration)
            => new TweenerCore(target, () => Vector3.one * get(), v => set(v.x), Vector3.one * endValue, duration);
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore
    {
        static List<TweenerCore> running = new List<TweenerCore>();
        readonly Component target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 end;
        readonly float duration;
        Vector3 start;
        float delay, elapsed;
        bool started, fromSet;
        Ease ease = Ease.OutQuad;
        Action onComplete;

        internal TweenerCore(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            running.Add(this);
        }

        public TweenerCore SetDelay(float delay) { this.delay = delay; return this; }
        public TweenerCore SetEase(Ease ease) { this.ease = ease; return this; }
        public TweenerCore OnComplete(Action action) { onComplete = action; return this; }

        public TweenerCore From(float fromValue, bool setImmediately)
        {
            start = Vector3.one * fromValue;
            fromSet = true;
            if (setImmediately)
                set(start);
            return this;
        }

        internal static void UpdateAll(float dt)
        {
            foreach (var tween in running.ToArray())
                tween.Update(dt);
        }

        // Takes its start value when it starts, after the delay; a tween of 0 s sets its end value.
        void Update(float dt)
        {
            if (target.destroyed)
            {
                running.Remove(this);
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
                return;
            if (!started && !fromSet)
                start = get();
            started = true;
            float t = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1;
            set(start + (end - start) * Evaluate(t));
            if (t < 1)
                return;
            running.Remove(this);
            onComplete?.Invoke();
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCirc: return 1 - MathF.Sqrt(1 - t * t);
                case Ease.OutBack: return 1 + 2.70158f * MathF.Pow(t - 1, 3) + 1.70158f * MathF.Pow(t - 1, 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }
}
