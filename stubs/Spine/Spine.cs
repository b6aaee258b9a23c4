// Stand-in for the Spine runtime (Spine, Spine.Unity): animation state that records what is set on each
// track, and the skeleton components the game's Spine files use; nothing is animated or drawn. Not Spine's code.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>Records the name of the animation set on each track.</summary>
    public class AnimationState
    {
        readonly Dictionary<int, string> tracks = new Dictionary<int, string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop) => tracks[trackIndex] = animationName;

        /// <summary>Mixes the track out to the setup pose over mixDuration seconds.</summary>
        public void SetEmptyAnimation(int trackIndex, float mixDuration) => tracks[trackIndex] = "<empty>";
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
