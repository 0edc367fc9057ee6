// Stand-in for Spine's AnimationState, AnimationStateData and TrackEntry: plays animations on numbered tracks,
// queues animations behind each other (AddAnimation), advances them by the time Update is given, and fires
// Complete each time an animation reaches its end (every loop for a looping one; a zero-length animation
// completes on the first update that advances time). Mixing is recorded but has nothing to blend.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        private readonly SkeletonData _skeletonData;
        private readonly Dictionary<string, float> _mixes = new Dictionary<string, float>();

        public AnimationStateData(SkeletonData skeletonData)
        {
            _skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData
        {
            get { return _skeletonData; }
        }

        /// <summary>
        /// Stores the names as given without checking them; Spine's SetMix throws ArgumentException
        /// when either animation is not in the skeleton data.
        /// </summary>
        public void SetMix(string fromName, string toName, float duration)
        {
            _mixes[fromName + "\n" + toName] = duration;
        }
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal bool completedOnce;

        public Animation animation;
        public int trackIndex;
        public bool loop;
        public float delay;
        public float trackTime;
        public float animationStart;
        public float animationEnd;
        public float timeScale = 1f;

        public Animation Animation
        {
            get { return animation; }
        }

        public float TimeScale
        {
            get { return timeScale; }
            set { timeScale = value; }
        }

        public float AnimationStart
        {
            get { return animationStart; }
            set { animationStart = value; }
        }

        public float AnimationEnd
        {
            get { return animationEnd; }
            set { animationEnd = value; }
        }

        // The time inside the animation that the track time maps to.
        public float AnimationTime
        {
            get
            {
                float length = animationEnd - animationStart;
                if (loop)
                {
                    return length == 0f ? animationStart : animationStart + trackTime % length;
                }
                return Math.Min(trackTime + animationStart, animationEnd);
            }
        }

        public bool IsComplete
        {
            get { return trackTime >= animationEnd - animationStart; }
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        /// <summary>
        /// Complete is the only event this stub raises; Spine also fires Start, Interrupt, End and
        /// Dispose.
        /// </summary>
        public event TrackEntryDelegate Complete;

        // Fired for the events keyed in an animation; the placeholder animations have none.
        public event TrackEntryEventDelegate Event;

        private readonly AnimationStateData _data;
        private readonly ExposedList<TrackEntry> _tracks = new ExposedList<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            _data = data;
        }

        public AnimationStateData Data
        {
            get { return _data; }
        }

        public ExposedList<TrackEntry> Tracks
        {
            get { return _tracks; }
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _tracks.Count ? _tracks.Items[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, Find(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            ExpandTo(trackIndex);
            _tracks.Items[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, Find(animationName), loop, delay);
        }

        // Queues the animation after the last one on the track. A delay of 0 or less counts from the end of
        // the previous animation (its current loop for a looping one).
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }
            TrackEntry last = GetCurrent(trackIndex);
            while (last != null && last.next != null)
            {
                last = last.next;
            }
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            if (last == null)
            {
                ExpandTo(trackIndex);
                _tracks.Items[trackIndex] = entry;
                entry.delay = Math.Max(0f, delay);
                return entry;
            }
            // Unlike Spine, the mix duration recorded by SetMix is not subtracted from this delay.
            if (delay <= 0f)
            {
                float length = last.animationEnd - last.animationStart;
                if (length != 0f)
                {
                    delay += length * (1 + (int)(last.trackTime / length));
                }
                else
                {
                    delay = 0f;
                }
            }
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        /// <summary>
        /// Clearing fires no End or Dispose events, unlike Spine.
        /// </summary>
        public void ClearTracks()
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                ClearTrack(i);
            }
            _tracks.Resize(0);
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < _tracks.Count)
            {
                _tracks.Items[trackIndex] = null;
            }
        }

        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry current = _tracks.Items[i];
                if (current == null)
                {
                    continue;
                }
                float d = delta * current.timeScale;
                if (current.delay > 0f)
                {
                    current.delay -= d;
                    if (current.delay > 0f)
                    {
                        continue;
                    }
                    d = -current.delay;
                    current.delay = 0f;
                }
                float before = current.trackTime;
                current.trackTime += d;
                // Complete is raised here during Update, whereas Spine queues it while Apply runs
                // and fires it there.
                if (d > 0f && Completes(current, before) && Complete != null)
                {
                    Complete(current);
                }
                TrackEntry next = current.next;
                if (next != null && _tracks.Items[i] == current && current.trackTime >= next.delay)
                {
                    next.trackTime = current.trackTime - next.delay;
                    next.delay = 0f;
                    _tracks.Items[i] = next;
                }
            }
        }

        // Poses the skeleton with the current animations; the placeholder animations move nothing.
        public bool Apply(Skeleton skeleton)
        {
            // Counts a track slot even when it is empty or still delayed; Spine's Apply returns
            // true only when some track was applied.
            return _tracks.Count > 0;
        }

        private static bool Completes(TrackEntry entry, float before)
        {
            float length = entry.animationEnd - entry.animationStart;
            if (entry.loop)
            {
                return length == 0f || (int)(entry.trackTime / length) > (int)(before / length);
            }
            if (!entry.completedOnce && entry.trackTime >= length)
            {
                entry.completedOnce = true;
                return true;
            }
            return false;
        }

        private static TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = new TrackEntry();
            entry.trackIndex = trackIndex;
            entry.animation = animation;
            entry.loop = loop;
            entry.animationEnd = animation.duration;
            return entry;
        }

        private Animation Find(string animationName)
        {
            Animation animation = _data.SkeletonData.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return animation;
        }

        private void ExpandTo(int index)
        {
            if (index >= _tracks.Count)
            {
                _tracks.Resize(index + 1);
            }
        }
    }
}
