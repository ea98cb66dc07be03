// Stand-in for spine-csharp's AnimationState and TrackEntry (library not available here): tracks whose time advances and raise Complete at each end of the animation.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        internal float lastCompleted;
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1;
        /// <summary>Seconds this entry waits, when queued with AddAnimation, before it plays.</summary>
        public float Delay { get; set; }
        internal TrackEntry next;
        internal bool ended;

        public event TrackEntryDelegate End, Complete;

        internal void OnEnd() { End?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }
        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        private readonly AnimationStateData data;

        public AnimationState(AnimationStateData data) { this.data = data; }

        public AnimationStateData Data { get { return data; } }
        public float TimeScale { get; set; } = 1;
        public event TrackEntryDelegate End, Complete;

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = data.SkeletonData.FindAnimation(animationName);
            if (animation == null) throw new System.ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return SetAnimation(trackIndex, animation, loop);
        }

        /// <summary>Plays an animation on a track now, ending what the track played.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new System.ArgumentNullException(nameof(animation));
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var old = tracks[trackIndex];
            if (old != null) EndEntry(old);
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Queues an animation after the track's last one; delay counts from that one's start (0 or less: when it completes).</summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new System.ArgumentNullException(nameof(animation));
            var last = GetCurrent(trackIndex);
            if (last == null) return SetAnimation(trackIndex, animation, loop);
            while (last.next != null) last = last.next;
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            entry.Delay = delay <= 0 ? last.Animation.Duration + delay : delay;
            last.next = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, data.SkeletonData.FindAnimation(animationName), loop, delay);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                if (tracks[i] != null) EndEntry(tracks[i]);
                tracks[i] = null;
            }
        }

        /// <summary>Advances every track by delta seconds (times TimeScale): Complete at each end of the animation, then a queued entry takes over.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                var entry = tracks[i];
                if (entry == null) continue;
                entry.TrackTime += delta * entry.TimeScale;
                float duration = entry.Animation.Duration;
                if (duration > 0)
                {
                    // one Complete for every end of the animation passed (one at most when not looping)
                    float ends = entry.Loop ? (float)System.Math.Floor(entry.TrackTime / duration) : (entry.TrackTime >= duration ? 1 : 0);
                    while (entry.lastCompleted < ends && tracks[i] == entry)
                    {
                        entry.lastCompleted++;
                        entry.OnComplete();
                        Complete?.Invoke(entry);
                    }
                }
                var next = entry.next;
                if (next != null && tracks[i] == entry && entry.TrackTime >= next.Delay)
                {
                    float carry = entry.TrackTime - next.Delay;
                    EndEntry(entry);
                    tracks[i] = next;
                    next.TrackTime = carry;
                }
            }
        }

        private void EndEntry(TrackEntry entry)
        {
            if (entry.ended) return;
            entry.ended = true;
            entry.OnEnd();
            End?.Invoke(entry);
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
        public SkeletonData SkeletonData { get; }
    }
}
