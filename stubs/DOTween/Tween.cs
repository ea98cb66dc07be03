// Stand-in for DOTween's Tween and Tweener (library not available here): a value tween stepped on the frame loop by DOTween's runner.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        /// <summary>What the tween animates; a destroyed Unity object kills it quietly.</summary>
        public object target;
        public TweenCallback onComplete;
        public TweenCallback onUpdate;

        internal float duration;
        internal float delay;
        internal Ease easeType = DOTween.defaultEaseType;
        internal bool isIndependentUpdate;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool active = true;
        internal bool playing = true;
        internal bool isComplete;
        private bool started;
        private float delayElapsed;
        private float elapsed;
        private int completedLoops;

        protected abstract void Startup();
        protected abstract void Apply(float easedPosition);

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>Advances the tween by dt seconds; at its end it sets the end value and calls OnComplete.</summary>
        internal void Step(float dt)
        {
            if (!active || !playing || isComplete) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            while (duration > 0 && elapsed >= duration && (loops < 0 || completedLoops + 1 < loops))
            {
                elapsed -= duration;
                completedLoops++;
            }
            bool done = loops >= 0 && completedLoops + 1 >= loops && elapsed >= duration;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            if (loopType == LoopType.Yoyo && completedLoops % 2 == 1) t = 1f - t;
            Apply(EaseFunctions.Evaluate(easeType, t));
            onUpdate?.Invoke();
            if (done) Finish();
        }

        private void Finish()
        {
            isComplete = true;
            playing = false;
            onComplete?.Invoke();
            DoKill();
        }

        /// <summary>Jumps to the end value and completes; a looping tween ends on its last loop's end.</summary>
        internal void DoComplete()
        {
            if (!active || isComplete) return;
            if (!started) { started = true; Startup(); }
            bool backwards = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
            Apply(EaseFunctions.Evaluate(easeType, backwards ? 0f : 1f));
            Finish();
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            playing = false;
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tweener on one value read through a getter and written through a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endValue;
        private readonly Func<T, T, float, T> lerp;
        private T startValue;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        /// <summary>As in DOTween, the start value is read when the tween starts, after any delay.</summary>
        protected override void Startup() { startValue = getter(); }
        protected override void Apply(float p) { setter(lerp(startValue, endValue, p)); }
    }
}
