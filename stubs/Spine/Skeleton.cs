// Stand-in for spine-csharp's skeleton types (library not available here): skeleton data, skeleton, slots, attachments and animations, without meshes or bones.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        /// <summary>Seconds one play of the animation takes.</summary>
        public float Duration { get; set; }
        public override string ToString() { return Name; }
    }

    public class SlotData
    {
        public SlotData(int index, string name) { Index = index; Name = name; }
        public int Index { get; }
        public string Name { get; }
        /// <summary>The attachment the slot shows in the setup pose; null for none.</summary>
        public string AttachmentName { get; set; }
    }

    /// <summary>The setup data a skeleton is made from: its slots and animations.</summary>
    public class SkeletonData
    {
        public string Name { get; set; }
        public List<SlotData> Slots { get; } = new List<SlotData>();
        public List<Animation> Animations { get; } = new List<Animation>();

        public SlotData FindSlot(string slotName) { return Slots.Find(s => s.Name == slotName); }
        public Animation FindAnimation(string animationName) { return Animations.Find(a => a.Name == animationName); }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
            foreach (var slotData in data.Slots) Slots.Add(new Slot(slotData, this));
            SetSlotsToSetupPose();
        }

        public SkeletonData Data { get; }
        public List<Slot> Slots { get; } = new List<Slot>();
        /// <summary>-1 mirrors the skeleton on that axis.</summary>
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;

        public Slot FindSlot(string slotName) { return Slots.Find(s => s.Data.Name == slotName); }

        /// <summary>Every slot shows its setup attachment again (a region attachment of that name).</summary>
        public void SetSlotsToSetupPose()
        {
            foreach (var slot in Slots)
                slot.Attachment = string.IsNullOrEmpty(slot.Data.AttachmentName) ? null : new RegionAttachment(slot.Data.AttachmentName);
        }
    }

    public class Slot
    {
        public Slot(SlotData data, Skeleton skeleton) { Data = data; Skeleton = skeleton; }
        public SlotData Data { get; }
        public Skeleton Skeleton { get; }
        /// <summary>What the slot shows; null shows nothing.</summary>
        public Attachment Attachment { get; set; }
        public override string ToString() { return Data.Name; }
    }

    public abstract class Attachment
    {
        protected Attachment(string name) { Name = name; }
        public string Name { get; }
        public abstract Attachment Copy();
        public override string ToString() { return Name; }
    }

    /// <summary>A textured quad; RendererObject is the atlas region it shows.</summary>
    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name) { }
        public object RendererObject { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public override Attachment Copy()
        {
            return new RegionAttachment(Name) { RendererObject = RendererObject, Width = Width, Height = Height };
        }
    }
}
