// Stand-in for spine-unity's assets and components (library not available here): SkeletonDataAsset, SpineAtlasAsset, AnimationReferenceAsset, SkeletonRenderer and SkeletonAnimation; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>A skeleton's setup data. Here it is given as plain fields (slots with their setup
    /// attachment, animations with their durations) instead of an exported skeleton file.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class SlotInfo
        {
            public string name;
            public string attachment;
        }

        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration;
        }

        public float scale = 0.01f;
        public SlotInfo[] slots = new SlotInfo[0];
        public AnimationInfo[] animations = new AnimationInfo[0];

        private SkeletonData skeletonData;

        /// <summary>Built from the fields on first use.</summary>
        public SkeletonData GetSkeletonData()
        {
            if (skeletonData != null) return skeletonData;
            skeletonData = new SkeletonData();
            foreach (var slot in slots ?? new SlotInfo[0])
                skeletonData.Slots.Add(new SlotData(slot.name) { AttachmentName = slot.attachment });
            foreach (var a in animations ?? new AnimationInfo[0])
                skeletonData.Animations.Add(new Animation(a.name, a.duration));
            return skeletonData;
        }
    }

    /// <summary>A texture atlas; here its region names stand for the exported atlas file.</summary>
    public class SpineAtlasAsset : ScriptableObject
    {
        public string[] regions = new string[0];

        private Atlas atlas;

        public Atlas GetAtlas()
        {
            if (atlas == null)
            {
                var list = new List<AtlasRegion>();
                foreach (var r in regions ?? new string[0]) list.Add(new AtlasRegion { name = r });
                atlas = new Atlas(list);
            }
            return atlas;
        }
    }

    /// <summary>Names one animation of a skeleton data asset.</summary>
    public class AnimationReferenceAsset : ScriptableObject
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string animationName;

        private Animation animation;

        public Animation Animation
        {
            get
            {
                if (animation == null && skeletonDataAsset != null)
                    animation = skeletonDataAsset.GetSkeletonData().FindAnimation(animationName);
                return animation;
            }
        }
    }

    public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

    /// <summary>Holds the skeleton made from skeletonDataAsset; OnRebuild follows every (re)build.</summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        [NonSerialized] public bool valid;
        [NonSerialized] public Skeleton skeleton;

        public event SkeletonRendererDelegate OnRebuild;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>Builds the skeleton in its setup pose; overwrite builds it again even if valid.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeleton = null;
            if (skeletonDataAsset == null) return;
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData());
            valid = true;
            AfterBuild();
            OnRebuild?.Invoke(this);
        }

        protected virtual void AfterBuild() { }
    }

    /// <summary>A skeleton renderer with an AnimationState.</summary>
    public class SkeletonAnimation : SkeletonRenderer
    {
        private AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        protected override void AfterBuild()
        {
            state = new AnimationState();
        }
    }
}
