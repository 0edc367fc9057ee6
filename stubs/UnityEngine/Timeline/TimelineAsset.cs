// Stand-in for Unity's Timeline assets: a TimelineAsset is a list of tracks and a fixed length (no clips
// are kept; a view sets m_Tracks and m_FixedDuration, Unity's serialized names); each track is one output
// of the timeline, bound by its name. An AnimationTrack drives an Animator.
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        [SerializeField]
        private List<TrackAsset> m_Tracks = new List<TrackAsset>();
        [SerializeField]
        private double m_FixedDuration = 0d;

        public override double duration
        {
            get { return m_FixedDuration; }
        }

        public override IEnumerable<PlayableBinding> outputs
        {
            get
            {
                foreach (TrackAsset track in m_Tracks)
                {
                    yield return new PlayableBinding(track.name, track);
                }
            }
        }
    }

    public abstract class TrackAsset : PlayableAsset
    {
    }

    public class AnimationTrack : TrackAsset
    {
    }
}
