// Stand-in for the Spine runtime (Spine, Spine.Unity): animation state, skeleton and SkeletonGraphic.
using UnityEngine;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry
    {
        internal string name;
        internal bool loop;
        internal float trackTime;

        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Keeps the current animation (one track is enough for the game); a non-looping one ends after
    /// a fixed duration and raises Complete once.
    /// </summary>
    public class AnimationState
    {
        internal const float Duration = 1f;

        internal TrackEntry current;

        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = new TrackEntry { name = animationName, loop = loop };
            return current;
        }

        internal void Update(float delta)
        {
            if (current == null || current.loop || current.trackTime >= Duration)
            {
                return;
            }
            current.trackTime += delta;
            if (current.trackTime >= Duration && Complete != null)
            {
                Complete(current);
            }
        }
    }

    public class Skeleton
    {
        public float ScaleX = 1;
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1;

        public Spine.AnimationState AnimationState { get; private set; } = new Spine.AnimationState();
        public Spine.Skeleton Skeleton { get; } = new Spine.Skeleton();

        /// <summary>Rebuilds the skeleton from skeletonDataAsset with a new animation state: no animation, no listeners.</summary>
        public void Initialize(bool overwrite)
        {
            if (overwrite)
            {
                AnimationState = new Spine.AnimationState();
            }
        }

        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }
    }
}
