// Stand-in for DOTween (not served by any registry): a tween moves its target over its duration on
// the frame loop and ends on its end value exactly; easing is linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { InOutBack }

    public class Tweener
    {
        internal readonly UnityEngine.Object target;
        internal readonly float duration;
        internal readonly Action<float> apply;
        internal float elapsed;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }

        /// <summary>
        /// The ease is ignored and motion stays linear, unlike DOTween, which applies the chosen
        /// curve.
        /// </summary>
        public Tweener SetEase(Ease ease) { return this; }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> Running = new List<Tweener>();

        static DOTween() { Player.FrameSystems += Step; }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            Tweener t = new Tweener(target, duration, apply);
            Running.Add(t);
            return t;
        }

        private static void Step(float dt)
        {
            foreach (Tweener t in Running.ToArray())
            {
                if (t.target == null)
                {
                    Running.Remove(t);
                    continue;
                }
                t.elapsed += dt;
                bool end = t.elapsed >= t.duration;
                t.apply(end ? 1f : t.elapsed / t.duration);
                if (end) Running.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(UnityEngine.Object target, Vector3 from, Vector3 to, float duration, Action<Vector3> set)
        {
            return DOTween.Add(target, duration, p => set(p >= 1f ? to : Vector3.Lerp(from, to, p)));
        }

        public static Tweener DOScale(this Transform t, float end, float duration) { return t.DOScale(new Vector3(end, end, end), duration); }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) { return To(t, t.localScale, end, duration, v => t.localScale = v); }

        /// <summary>
        /// The snapping argument is ignored here, while DOTween rounds the tweened values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) { return To(t, t.position, end, duration, v => t.position = v); }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false) { return To(t, t.localPosition, end, duration, v => t.localPosition = v); }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
        {
            float from = t.localPosition.y;
            return DOTween.Add(t, duration, p => t.localPosition = new Vector3(t.localPosition.x, p >= 1f ? end : from + (end - from) * p, t.localPosition.z));
        }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration, bool snapping = false) { return To(t, t.sizeDelta, end, duration, v => t.sizeDelta = v); }

        public static Tweener DOFade(this Graphic g, float end, float duration)
        {
            float from = g.color.a;
            return DOTween.Add(g, duration, p => g.color = new Color(g.color.r, g.color.g, g.color.b, p >= 1f ? end : from + (end - from) * p));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    internal struct NoOptions { }
}
