// Stand-in for spine-csharp's skeleton types (library not available here): skeleton data, skeleton, slots, attachments and animations, without meshes or bones.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        /// <summary>Seconds one play of the animation takes.</summary>
        public float Duration { get; }
    }

    public class SlotData
    {
        public SlotData(string name) { Name = name; }
        public string Name { get; }
        /// <summary>The attachment the slot shows in the setup pose; null for none.</summary>
        public string AttachmentName { get; set; }
    }

    /// <summary>The setup data a skeleton is made from: its slots and animations.</summary>
    public class SkeletonData
    {
        public List<SlotData> Slots { get; } = new List<SlotData>();
        public List<Animation> Animations { get; } = new List<Animation>();

        public Animation FindAnimation(string animationName) { return Animations.Find(a => a.Name == animationName); }
    }

    public class Skeleton
    {
        private readonly List<Slot> slots = new List<Slot>();

        /// <summary>Every slot shows its setup attachment (a region attachment).</summary>
        public Skeleton(SkeletonData data)
        {
            foreach (var slotData in data.Slots)
                slots.Add(new Slot(slotData) { Attachment = string.IsNullOrEmpty(slotData.AttachmentName) ? null : new RegionAttachment() });
        }

        /// <summary>-1 mirrors the skeleton on that axis.</summary>
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;

        public Slot FindSlot(string slotName) { return slots.Find(s => s.Data.Name == slotName); }
    }

    public class Slot
    {
        public Slot(SlotData data) { Data = data; }
        public SlotData Data { get; }
        /// <summary>What the slot shows; null shows nothing.</summary>
        public Attachment Attachment { get; set; }
    }

    public abstract class Attachment
    {
        public abstract Attachment Copy();
    }

    /// <summary>A textured quad; RendererObject is the atlas region it shows.</summary>
    public class RegionAttachment : Attachment
    {
        public object RendererObject { get; set; }

        public override Attachment Copy()
        {
            return new RegionAttachment { RendererObject = RendererObject };
        }
    }
}
