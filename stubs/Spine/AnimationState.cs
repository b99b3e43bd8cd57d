/*
 * Stands in for the Spine runtime (namespace Spine): Animation, Event, TrackEntry, the
 * TrackEntryDelegate/TrackEntryEventDelegate delegates, AnimationState, AnimationStateData,
 * SkeletonData and Skeleton. No bones are posed; what is kept is the timing the game listens to.
 * Every animation exists under any name the game asks for, with a nominal length: 0.6 s when its
 * name contains "attack", 1 s otherwise (idle, walk, casting, death, effects). While a track plays,
 * AnimationState.Update fires Event once in the middle of each play (at half the length) and
 * Complete at the end of each play (every loop for a looping track), while the entry is still the
 * track's current one. An entry queued with AddAnimation becomes current on the first update after
 * its start time (for delay <= 0: the end of the previous entry's current play, plus delay).
 */
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; }

        public float Duration { get; }
    }

    /// <summary>A key event fired by an animation: the one mid-play event of the stand-in.</summary>
    public class Event
    {
    }

    public class TrackEntry
    {
        internal bool loop;
        internal float delay;
        internal float trackTime;
        internal TrackEntry next;

        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            this.loop = loop;
        }

        public Animation Animation { get; }
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        /// <summary>Nominal length of an animation, by its name.</summary>
        internal static float NominalDuration(string name)
        {
            return name.IndexOf("attack", StringComparison.OrdinalIgnoreCase) >= 0 ? 0.6f : 1f;
        }

        /// <summary>The blank skeleton holds every animation asked for.</summary>
        public Animation FindAnimation(string animationName)
        {
            if (animationName == null)
            {
                throw new ArgumentNullException(nameof(animationName));
            }
            Animation animation;
            if (!animations.TryGetValue(animationName, out animation))
            {
                animation = new Animation(animationName, NominalDuration(animationName));
                animations[animationName] = animation;
            }
            return animation;
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; }
    }

    public class Skeleton
    {
        /// <summary>The blank skeleton holds every skin: there is nothing to change.</summary>
        public void SetSkin(string skinName)
        {
        }
    }

    public class AnimationState
    {
        readonly AnimationStateData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            this.data = data ?? throw new ArgumentNullException(nameof(data));
        }

        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Complete;

        public event TrackEntryEventDelegate Event;

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, data.SkeletonData.FindAnimation(animationName), loop);
        }

        /// <summary>Plays the animation from its start, dropping the current entry and the queue.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null)
            {
                throw new ArgumentNullException(nameof(animation));
            }
            TrackEntry entry = new TrackEntry(animation, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>Queues the animation after the last entry of the track (see the file comment for delay).</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(data.SkeletonData.FindAnimation(animationName), loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null)
            {
                last = last.next;
            }
            if (delay <= 0)
            {
                float duration = last.Animation.Duration;
                delay += last.loop ? duration * (1 + (int)(last.trackTime / duration)) : Math.Max(duration, last.trackTime);
            }
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count)
            {
                tracks[trackIndex] = null;
            }
        }

        /// <summary>Advances every track by delta (times TimeScale) and fires its Event and Complete.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                if (entry.next != null && entry.trackTime >= entry.next.delay)
                {
                    TrackEntry next = entry.next;
                    next.trackTime = entry.trackTime - next.delay;
                    tracks[i] = next;
                    entry = next;
                }
                float last = entry.trackTime;
                entry.trackTime += delta;
                FireEvents(i, entry, last, entry.trackTime);
            }
        }

        /// <summary>No pose to apply; reports that the skeleton was applied.</summary>
        public bool Apply(Skeleton skeleton)
        {
            return true;
        }

        void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
        }

        /// <summary>Fires the mid-play Event and the end-of-play Complete of each play in (from, to].</summary>
        void FireEvents(int trackIndex, TrackEntry entry, float from, float to)
        {
            float duration = entry.Animation.Duration;
            if (duration <= 0 || to <= from)
            {
                return;
            }
            int play = (int)(from / duration);
            while (true)
            {
                if (!entry.loop && play > 0)
                {
                    return;
                }
                float start = play * duration;
                float mid = start + duration / 2;
                float end = start + duration;
                if (mid > to)
                {
                    return;
                }
                if (mid > from)
                {
                    Event?.Invoke(entry, new Spine.Event());
                    if (GetCurrent(trackIndex) != entry)
                    {
                        return;
                    }
                }
                if (end > to)
                {
                    return;
                }
                if (end > from)
                {
                    Complete?.Invoke(entry);
                    if (GetCurrent(trackIndex) != entry)
                    {
                        return;
                    }
                }
                play++;
            }
        }
    }
}
