// Stand-in for Unity's audio: AudioClip (a named length; the sound data is missing art) and AudioSource (play
// state over time, volume, loop). No sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        float startTime = float.NegativeInfinity;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public void Play()
        {
            playing = clip != null;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Pause()
        {
            playing = false;
        }

        public bool isPlaying
        {
            get { return playing && (loop || Time.time - startTime < clip.length); }
        }
    }
}
