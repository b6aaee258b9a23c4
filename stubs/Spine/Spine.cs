// Stand-in for the Spine runtime (Spine, Spine.Unity): animation state that records what is set on each
// track, and the skeleton components the game's Spine files use; nothing is animated or drawn. Not Spine's code.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; }

        public Animation(string name)
        {
            Name = name;
        }
    }

    /// <summary>What plays on one track.</summary>
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; internal set; }
        public float MixDuration { get; internal set; }
    }

    /// <summary>Records the animation set on each track.</summary>
    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            Set(trackIndex, new Animation(animationName), loop, 0);

        /// <summary>Mixes the track out to the setup pose over mixDuration seconds.</summary>
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration) =>
            Set(trackIndex, new Animation("<empty>"), false, mixDuration);

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;

        TrackEntry Set(int trackIndex, Animation animation, bool loop, float mix)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop, MixDuration = mix };
            tracks[trackIndex] = entry;
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [System.NonSerialized] public Spine.AnimationState state = new Spine.AnimationState();
    }

    /// <summary>Keeps the constraints registered by the SkeletonUtilityConstraints under it.</summary>
    public class SkeletonUtility : MonoBehaviour
    {
        readonly List<SkeletonUtilityConstraint> constraints = new List<SkeletonUtilityConstraint>();

        public void RegisterConstraint(SkeletonUtilityConstraint constraint)
        {
            if (!constraints.Contains(constraint)) constraints.Add(constraint);
        }

        public void UnregisterConstraint(SkeletonUtilityConstraint constraint) => constraints.Remove(constraint);
    }

    public class SkeletonUtilityBone : MonoBehaviour { }
}
