// Stand-in for the Spine runtime and spine-unity around the interfaces in src/Spine (Skeleton, SkeletonDataAsset, AnimationState,
// TrackEntry, Event, SkeletonRenderer, SkeletonAnimation, SkeletonUtility, MeshGenerator): SkeletonAnimation.AnimationName sets the
// looping animation on track 0 of its AnimationState, which keeps its tracks' time by the game clock. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public partial class Skeleton { }
    public partial class Event { }

    public partial class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public string AnimationName { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public event AnimationState.TrackEntryDelegate Start, End;
        internal void RaiseStart() => Start?.Invoke(this);
        internal void RaiseEnd() => End?.Invoke(this);
    }

    public partial class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();
        public float TimeScale { get; set; } = 1f;
        public event TrackEntryDelegate Start, End;
        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;
        // Replaces the track's animation; the old entry ends and the new one starts.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            ClearTrack(trackIndex);
            var entry = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            entry.RaiseStart(); Start?.Invoke(entry);
            return entry;
        }
        public void ClearTrack(int trackIndex)
        {
            if (!tracks.TryGetValue(trackIndex, out TrackEntry old)) return;
            tracks.Remove(trackIndex);
            old.RaiseEnd(); End?.Invoke(old);
        }
        public void Update(float delta) { foreach (TrackEntry e in tracks.Values) e.TrackTime += delta * TimeScale * e.TimeScale; }
    }
}

namespace Spine.Unity
{
    public partial class SkeletonDataAsset : ScriptableObject { }
    public partial class SkeletonRendererInstruction { }
    public partial class MeshGenerator { }

    public partial class SkeletonRenderer : MonoBehaviour, ISkeletonComponent, IHasSkeletonDataAsset
    {
        public delegate void InstructionDelegate(SkeletonRendererInstruction instruction);
        public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);
        public SkeletonDataAsset skeletonDataAsset;
        public Skeleton skeleton { get; protected set; } = new Skeleton();
        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
        public Skeleton Skeleton => skeleton;
    }

    public partial class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation, IAnimationStateComponent
    {
        public bool loop = true;
        public float timeScale = 1f;
        [SerializeField] string _animationName;
        AnimationState state;
        public AnimationState AnimationState => state ??= new AnimationState();
        public event UpdateBonesDelegate UpdateLocal, UpdateWorld, UpdateComplete;
        // Setting a name starts that animation on track 0 (looping as loop says); an empty name clears the track.
        public string AnimationName
        {
            get => AnimationState.GetCurrent(0)?.AnimationName ?? _animationName;
            set
            {
                if (_animationName == value && AnimationState.GetCurrent(0) != null) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) AnimationState.ClearTrack(0); else AnimationState.SetAnimation(0, value, loop);
            }
        }
        internal override Component CloneFor(GameObject g) { SkeletonAnimation c = (SkeletonAnimation)base.CloneFor(g); c.state = null; c.skeleton = new Skeleton(); return c; }
        void Start() { if (!string.IsNullOrEmpty(_animationName) && AnimationState.GetCurrent(0) == null) AnimationState.SetAnimation(0, _animationName, loop); }
        void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
            // The three bone events run back to back with no pose applied to the skeleton.
            // Spine-unity instead applies the animation state to the skeleton before UpdateLocal
            // and updates world transforms before UpdateWorld.
            UpdateLocal?.Invoke(this); UpdateWorld?.Invoke(this); UpdateComplete?.Invoke(this);
        }
    }

    public partial class SkeletonUtility : MonoBehaviour
    {
        public delegate void SkeletonUtilityDelegate();
    }
}
