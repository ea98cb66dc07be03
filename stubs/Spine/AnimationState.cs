// Stand-in for spine-csharp's AnimationState and TrackEntry (library not available here): the animation each track plays; nothing is posed.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
    }

    public class AnimationState
    {
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        /// <summary>Plays an animation on a track now, in place of what the track played.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new System.ArgumentNullException(nameof(animation));
            while (tracks.Count <= trackIndex) tracks.Add(null);
            var entry = new TrackEntry { Animation = animation };
            tracks[trackIndex] = entry;
            return entry;
        }
    }
}
