// Stands in for DOTween (DG.Tweening), which no registry serves: a small working replacement with
// just the members that Transformer calls. Tweens advance with the frames, count scaled time and
// end with the object they move.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal Component target;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 startValue, endValue;
        internal float duration, delay, elapsed;
        internal bool started, done;

        /// <summary>Ends the tween; with complete, its object takes the end value first.</summary>
        public void Kill(bool complete = false)
        {
            if (!done && complete)
                setter(endValue);
            done = true;
        }

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
                return;
            if (!started)
            {
                started = true;
                startValue = getter();
            }
            // The value moves linearly from start to end, unlike DOTween, whose default ease is
            // OutQuad, so a real tween starts fast and slows near its end.
            float t = duration > 0f ? Math.Min((elapsed - delay) / duration, 1f) : 1f;
            setter(startValue + (endValue - startValue) * t);
            done = t >= 1f;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // Each Euler angle is interpolated on its own, so going from 350 to 10 degrees turns
            // back through 180; DOTween's default RotateMode.Fast takes the shorter way round.
            return TweenRunner.Add(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return TweenRunner.Add(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }
    }

    /// <summary>Advances every tween each frame, on an object kept across scenes.</summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Component target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var tween = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            runner.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (tween.target == null)
                    tween.done = true;
                else if (!tween.done)
                    tween.Advance(Time.deltaTime);
            tweens.RemoveAll(t => t.done);
        }
    }
}
