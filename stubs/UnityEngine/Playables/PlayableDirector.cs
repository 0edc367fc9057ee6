// Stand-in for Unity's PlayableDirector: Play runs its asset over the frames (its time advances by
// Time.deltaTime) until the time passes the asset's duration, then it stops; Pause and Resume hold and
// continue. SetGenericBinding keeps which object each track drives. No animation is evaluated.
// (A MonoBehaviour here so the player loop updates it; in Unity it is a Behaviour.)
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : MonoBehaviour
    {
        private PlayableAsset m_PlayableAsset;
        [System.NonSerialized]
        private readonly Dictionary<Object, Object> m_Bindings = new Dictionary<Object, Object>();
        [System.NonSerialized]
        private double m_Time;
        [System.NonSerialized]
        private bool m_Playing;
        [System.NonSerialized]
        private bool m_Paused;

        public PlayableAsset playableAsset
        {
            get { return m_PlayableAsset; }
            set { m_PlayableAsset = value; }
        }

        public void SetGenericBinding(Object key, Object value)
        {
            if (key != null)
            {
                m_Bindings[key] = value;
            }
        }

        public void Play()
        {
            if (!m_Playing)
            {
                m_Time = 0d;
            }
            m_Playing = true;
            m_Paused = false;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        public void Resume()
        {
            m_Paused = false;
        }

        private void Update()
        {
            if (!m_Playing || m_Paused)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_PlayableAsset == null || m_Time >= m_PlayableAsset.duration)
            {
                m_Playing = false;
                m_Time = 0d;
            }
        }
    }
}
