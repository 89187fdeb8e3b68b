// Stand-in for the Spine animation runtime (Spine, Spine.Unity): no drawing, only named
// animations with durations that the host's scene gives, played on track 0 with Start and
// Complete events.
using System;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name;
        public float Duration;
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class ExposedList<T>
    {
        public T[] Items;
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations = new ExposedList<Animation>();
        public SkeletonData(params Animation[] animations) { Animations.Items = animations; }

        public Animation FindAnimation(string name)
        {
            Animation found = Array.Find(Animations.Items, a => a.Name == name);
            if (found == null) throw new ArgumentException("Animation not found: " + name);
            return found;
        }
    }

    public class Skin
    {
        public string Name;
    }

    public class Skeleton
    {
        public SkeletonData Data;
        public Skin Skin;
        public Skeleton(SkeletonData data) { Data = data; }
        public void SetToSetupPose() { }
        public void SetSkin(string skinName) { Skin = new Skin { Name = skinName }; }
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool loop;
        public float TrackTime;
        internal int Completions;
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class AnimationState
    {
        readonly SkeletonData data;
        public TrackEntry Current;
        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;

        public AnimationState(SkeletonData data) { this.data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Current = new TrackEntry { Animation = data.FindAnimation(animationName), loop = loop };
            Start?.Invoke(Current);
            return Current;
        }

        /// <summary>Complete fires each time the duration has passed; once for a one-shot.</summary>
        public void Update(float delta)
        {
            TrackEntry entry = Current;
            if (entry == null) return;
            entry.TrackTime += delta;
            float duration = entry.Animation.Duration;
            while (duration > 0 && entry == Current && (entry.loop || entry.Completions == 0) && entry.TrackTime >= duration * (entry.Completions + 1))
            {
                entry.Completions++;
                Complete?.Invoke(entry);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>Set by the scene: the skeleton's animations.</summary>
        public SkeletonData SkeletonData;
        public string AnimationName;
        public bool loop;
        public Spine.AnimationState state;
        public Skeleton skeleton;
        public Skeleton Skeleton { get { return skeleton; } }

        void Awake()
        {
            skeleton = new Skeleton(SkeletonData);
            state = new Spine.AnimationState(SkeletonData);
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
