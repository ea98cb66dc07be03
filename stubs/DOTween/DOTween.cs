// Stand-in for DOTween's DOTween class and its hidden runner (library not available here): creates, steps and kills tweens.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        /// <summary>Adds a tween to the runner, which is made (again) when missing.</summary>
        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null)
            {
                tweens.Clear(); // tweens of a runner that was destroyed went with it
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped));
        }

        /// <summary>Kills the tweens on a target; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !Equals(t.target, targetOrId)) continue;
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            tweens.Clear();
            return n;
        }

        /// <summary>One frame: every live tween advances by the scaled delta time, or the unscaled one after SetUpdate(true).</summary>
        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.active && t.TargetDestroyed) t.active = false;
                else t.Step(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    /// <summary>DOTween's hidden runner object.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update() { DOTween.Update(); }
    }
}
