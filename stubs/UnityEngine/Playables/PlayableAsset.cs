// Stand-in for Unity's PlayableAsset and PlayableBinding: an asset a PlayableDirector plays, with its
// length in seconds and its outputs (one binding per output track, named by the track).
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration
        {
            get { return 0d; }
        }

        public virtual IEnumerable<PlayableBinding> outputs
        {
            get { return new PlayableBinding[0]; }
        }
    }

    public struct PlayableBinding
    {
        private readonly string m_StreamName;
        private readonly Object m_SourceObject;

        internal PlayableBinding(string streamName, Object sourceObject)
        {
            m_StreamName = streamName;
            m_SourceObject = sourceObject;
        }

        public string streamName
        {
            get { return m_StreamName; }
        }

        public Object sourceObject
        {
            get { return m_SourceObject; }
        }
    }
}
