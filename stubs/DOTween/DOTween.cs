// Stand-in for DOTween (DG.Tweening; library not available here): DOScale tweens stepped on the frame loop by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;
        internal Ease easeType = Ease.OutQuad; // DOTween's default ease
        internal float duration, elapsed;
        internal Action<float> apply;

        /// <summary>Advances by dt; returns false once finished (end value set, OnComplete called).</summary>
        internal bool Step(float dt)
        {
            elapsed += dt;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            apply(easeType == Ease.Linear ? t : t * (2f - t));
            if (t < 1f) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static Tweener Add(Tweener tween)
        {
            if (runner == null)
            {
                tweens.Clear(); // the tweens of a destroyed runner went with it
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        /// <summary>One frame in scaled time; a tween whose target was destroyed is dropped quietly.</summary>
        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target == null || !t.Step(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            bool started = false;
            return DOTween.Add(new Tweener
            {
                target = target, duration = duration,
                // As in DOTween, the start value is read when the tween first runs.
                apply = p =>
                {
                    if (!started) { start = target.localScale; started = true; }
                    target.localScale = Vector3.LerpUnclamped(start, endValue, p);
                }
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
