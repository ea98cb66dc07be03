/*
 * Tweens the agent's local position, Euler rotation or scale from its current value to a target
 * along an animation curve over a set time, firing Animator triggers along the way. OnExecute
 * captures the start, computes the end (absolute, or offset from the start) and resets the trigger
 * cursor. OnUpdate writes the eased value each frame and ends once time has passed. In PingPong
 * mode each later run reverses direction, heading back to where the previous run began.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Spine Motion")]
    [Category("✫ Custom")]
    public class SpinMotion : ActionTask<Transform>
    {
        public enum TransformMode
        {
            Position,
            Rotation,
            Scale
        }

        public enum TweenMode
        {
            Absolute,//绝对坐标
            Additive,//增量
        }

        public enum PlayMode
        {
            Normal,
            PingPong,
        }

        public class ActionTrigger
        {
            public Animator target;
            public float delay;
            public string key;
            public void Play()
            {
                target.SetTrigger(key);
            }
        }

        public TransformMode transformMode;
        public TweenMode mode;
        public PlayMode playMode;

        public BBParameter<Vector3> targetPosition;
        public BBParameter<AnimationCurve> curve = AnimationCurve.EaseInOut(0, 0, 1, 1);// internal initial value for serialization.
        public BBParameter<float> time = 0.5f;
        public List<ActionTrigger> actionTriggers = new List<ActionTrigger>();

        private Vector3 original;
        private Vector3 final;
        bool ponging;

        int nowActionIndex;
        float nowActionTime;

        protected override void OnExecute()
        {
            // This must run before original is overwritten. In PingPong the previous start becomes
            // the new end, so successive runs go A to B, then B to A, then A to B.
            if (ponging) final = original;

            if (transformMode == TransformMode.Position)
            {
                original = agent.localPosition;
            }
            if (transformMode == TransformMode.Rotation)
            {
                original = agent.localEulerAngles;
            }
            if (transformMode == TransformMode.Scale)
            {
                original = agent.localScale;
            }

            if (!ponging) final = targetPosition.value + (mode == TweenMode.Additive ? original : Vector3.zero);
            ponging = playMode == PlayMode.PingPong;

            nowActionTime = 0;
            nowActionIndex = 0;

            // When the start and end are closer than 0.1 units, the run ends without tweening.
            if ((original - final).magnitude < 0.1f)
            {
                EndAction();
            }
        }

        protected override void OnUpdate()
        {
            Vector3 temp = Vector3.Lerp(original, final, curve.value.Evaluate(elapsedTime / time.value));
            if (transformMode == TransformMode.Position)
            {
                agent.localPosition = temp;
            }
            if (transformMode == TransformMode.Rotation)
            {
                agent.localEulerAngles = temp;
            }
            if (transformMode == TransformMode.Scale)
            {
                agent.localScale = temp;
            }

            // Triggers fire in order, at most one per frame, and their delays add up: delays 0.2
            // and 0.3 fire at about 0.2 s and 0.5 s. Any trigger still pending when time runs out
            // does not fire.
            if (nowActionIndex < actionTriggers.Count && elapsedTime - nowActionTime >= actionTriggers[nowActionIndex].delay)
            {
                actionTriggers[nowActionIndex].Play();
                nowActionIndex++;
                if (nowActionIndex < actionTriggers.Count)
                {
                    nowActionTime += actionTriggers[nowActionIndex - 1].delay;
                }
            }

            if (elapsedTime >= time.value)
            {
                EndAction(true);
            }
        }
    }
}
