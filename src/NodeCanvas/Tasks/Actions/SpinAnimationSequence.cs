/*
 * Plays a list of Spine animations one after another on TargetSpine, each looped on track 0 until
 * its duration has elapsed. OnExecute resets the cursor. OnUpdate starts the current clip, applies
 * its flips by setting the sign of the skeleton's scale, and moves on once the time since that
 * clip started reaches the clip's duration. The action ends when the list is exhausted.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Spine.Unity;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Spine Animation Sequence")]
    [Category("✫ Custom")]
    public class SpinAnimationSequence : ActionTask<Transform>
    {
        public class AnimationAsset
        {
            public AnimationReferenceAsset Asset;
            public bool flipX;
            public bool flipY;
        }
        public SkeletonAnimation TargetSpine;

        public AnimationAsset[] animationAsset;

        private int index = 0;
        private bool isPlaying;
        private float clipStartTime;

        protected override string info
        {
            get
            {
                var temp = "";
                if (TargetSpine != null)
                {
                    temp += TargetSpine.gameObject.name;
                }
                if (animationAsset != null)
                {
                    temp += "\nClip Count: " + animationAsset.Length;
                }
                return temp == "" ? "Null Spine" : temp;
            }
        }
        protected override void OnExecute()
        {
            // Each run restarts from the first clip, even after a run interrupted mid-clip.
            index = 0;
            isPlaying = false;
        }

        protected override void OnUpdate()
        {
            // This is reached after the last clip, and straight away for an empty array.
            if (index >= animationAsset.Length)
            {
                EndAction(true);
                return;
            }

            if (!isPlaying)
            {
                if (animationAsset[index].Asset != null)
                {
                    isPlaying = true;
                    this.clipStartTime = elapsedTime;
                    TargetSpine.skeleton.ScaleX = animationAsset[index].flipX ? -1 : 1;
                    TargetSpine.skeleton.ScaleY = animationAsset[index].flipY ? -1 : 1;
                    TargetSpine.AnimationState.SetAnimation(0, animationAsset[index].Asset.Animation, true);
                }
                else
                {
                    // Entries without an asset are skipped one per update, with no time spent on
                    // them.
                    index++;
                    return;
                }
            }

            // Example: clips of 1.0 s and 0.5 s end about 1.0 s and 1.5 s into the run. The second
            // clip's start time is taken on the frame after the first one ends.
            if ((elapsedTime - clipStartTime) >= animationAsset[index].Asset.Animation.Duration)
            {
                isPlaying = false;
                index++;
            }
        }
    }
}
