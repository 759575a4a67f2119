// Stand-in for the DOTween plug-in: tweens advanced by the engine's frame loop in scaled time,
// ending exactly at their end values.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutQuint, OutBack }
    public enum LoopType { Restart, Yoyo }

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal Component target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started, killed, from, fromRelative;
        internal Action onStart, onComplete;
        public void Kill() => killed = true;
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        Vector3 start, end;
        readonly Func<Vector3, float, Vector3> build;

        // build turns the value at the start and the elapsed fraction into the new value.
        internal Tweener(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, Func<Vector3, float, Vector3> build = null)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.build = build;
            Engine.AddTicker(Tick);
        }

        bool Tick()
        {
            if (killed || target is Component c && c == null) return false;
            elapsed += Time.deltaTime;
            if (elapsed < delay - 1e-4f) return true;
            if (!started)
            {
                started = true;
                start = getter();
                if (from) { Vector3 to = start; start = fromRelative ? start + end : end; end = to; setter(start); }
                onStart?.Invoke();
            }
            float run = elapsed - delay;
            int loop = duration <= 0 ? 0 : (int)(run / duration);
            bool finished = loops >= 0 && loop >= loops;
            float t = finished ? 1 : duration <= 0 ? 1 : run / duration - loop;
            bool backwards = loopType == LoopType.Yoyo && (finished ? loops - 1 : loop) % 2 == 1;
            if (backwards) t = 1 - t;
            setter(build != null ? build(start, t) : t >= 1 ? end : t <= 0 ? start : Vector3.LerpUnclamped(start, end, Evaluate(ease, t)));
            if (!finished) return true;
            onComplete?.Invoke();
            return false;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuint: return 1 - (float)Math.Pow(1 - t, 5);
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        /// <summary>
        /// The real DOTween.Init sets up DOTween before use; this stub does nothing, and its tweens
        /// run without it.
        /// </summary>
        public static void Init() { }

        /// <summary>
        /// This stub gives the int tween a Linear ease; the real DOTween.To starts with the default
        /// ease, OutQuad, unless SetEase changes it.
        /// </summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new Tweener(null, () => new Vector3(getter(), 0), v => setter((int)Math.Round(v.x)), new Vector3(endValue, 0), duration).SetEase(Ease.Linear);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnStart<T>(this T t, Action action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
        public static T From<T>(this T t, bool isRelative) where T : Tween { t.from = true; t.fromRelative = isRelative; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            new Tweener(t, () => t.position, v => t.position = v, end, duration);
        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            new Tweener(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(end, 0), duration);
        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            new Tweener(t, () => t.position, v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, end), duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) =>
            new Tweener(t, () => t.localPosition, v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(end, 0), duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            new Tweener(t, () => t.localPosition, v => t.localPosition = new Vector3(t.localPosition.x, v.y, t.localPosition.z), new Vector3(0, end), duration);
        public static Tweener DOScale(this Transform t, float end, float duration) =>
            new Tweener(t, () => t.localScale, v => t.localScale = v, Vector3.one * end, duration);

        /// <summary>Shakes the scale by punch, fading out over vibrato swings, and returns to the start.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            new Tweener(t, () => t.localScale, v => t.localScale = v, Vector3.zero, duration,
                (start, k) => k >= 1 ? start : start + punch * ((1 - k) * (float)Math.Sin(k * Math.PI * vibrato)));
    }
}
