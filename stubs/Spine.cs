// Stand-in for the Spine runtime (Spine and Spine.Unity). Not Spine: a skeleton whose animation
// reports Complete a short time after it is set, so code waiting for it goes on.
using UnityEngine;

namespace Spine
{
    public class TrackEntry { }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;
        public static float Length = 1f;
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry();
            Engine.Schedule(Length, () => Complete?.Invoke(entry));
            return entry;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour { public Spine.AnimationState state = new Spine.AnimationState(); }
    public abstract class AtlasAsset : ScriptableObject { }
    public class SkeletonDataAsset : ScriptableObject { }
}
