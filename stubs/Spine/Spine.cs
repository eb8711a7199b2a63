// Stand-in for the Spine runtime for Unity (Spine, Spine.Unity): no art is drawn; each skeleton
// keeps the animation of each track, and an animation lasts the data asset's
// placeholder length, advanced by the component's Update on scaled game time.
using UnityEngine;
using UnityEngine.UI;

namespace Spine
{
    public class Animation
    {
        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }

        public float Duration { get; }
    }

    public class TrackEntry
    {
        internal float TrackTime;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get; }

        public bool Loop { get; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly float _duration;
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public float TimeScale = 1f;

        internal AnimationState(float duration)
        {
            _duration = duration;
        }

        /// <summary>Raised when an animation reaches its end (each cycle of a looping one).</summary>
        public event TrackEntryDelegate Complete;

        /// <summary>Replaces the track's animation. With no art here, every name is found.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null)
            {
                throw new ArgumentNullException(nameof(animationName));
            }
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            var entry = new TrackEntry(new Animation(animationName, _duration), loop);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public void ClearTracks()
        {
            _tracks.Clear();
        }

        /// <summary>A finished animation stays on its track, held at its last frame, as in Spine.</summary>
        internal void Update(float delta)
        {
            foreach (var entry in _tracks.ToArray())
            {
                float duration = entry == null ? 0f : entry.Animation.Duration;
                if (duration <= 0f)
                {
                    continue;
                }
                float before = entry.TrackTime;
                entry.TrackTime += delta * TimeScale;
                bool completed = entry.Loop
                    ? (int)(entry.TrackTime / duration) > (int)(before / duration)
                    : before < duration && entry.TrackTime >= duration;
                if (completed)
                {
                    Complete?.Invoke(entry);
                }
            }
        }
    }

    public class Skeleton
    {
        /// <summary>With no art here, every skin name is found.</summary>
        public void SetSkin(string skinName)
        {
            if (skinName == null)
            {
                throw new ArgumentNullException(nameof(skinName));
            }
        }

        /// <summary>There are no slots to reset without the art.</summary>
        public void SetSlotsToSetupPose()
        {
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        /// <summary>Stand-in only: the length in seconds of every animation, since the art is not here.</summary>
        public float AnimationDuration = 1f;

        internal static float DurationOf(SkeletonDataAsset asset)
        {
            return asset ? asset.AnimationDuration : 1f;
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        [NonSerialized]
        private Skeleton _skeleton;

        [NonSerialized]
        private AnimationState _state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        /// <summary>The name of track 0's animation, or null.</summary>
        public string AnimationName
        {
            get { return AnimationState.GetCurrent(0)?.Animation.Name; }
        }

        /// <summary>Builds the skeleton and animation state from skeletonDataAsset; with
        /// overwrite, afresh even if already built.</summary>
        public void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite)
            {
                return;
            }
            _skeleton = new Skeleton();
            _state = new AnimationState(SkeletonDataAsset.DurationOf(skeletonDataAsset));
        }

        private void Update()
        {
            _state?.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        [NonSerialized]
        private Skeleton _skeleton;

        [NonSerialized]
        private AnimationState _state;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        /// <summary>Builds the skeleton and animation state from skeletonDataAsset; with
        /// overwrite, afresh even if already built.</summary>
        public void Initialize(bool overwrite)
        {
            if (_state != null && !overwrite)
            {
                return;
            }
            _skeleton = new Skeleton();
            _state = new AnimationState(SkeletonDataAsset.DurationOf(skeletonDataAsset));
        }

        private void Update()
        {
            _state?.Update(Time.deltaTime);
        }
    }
}
