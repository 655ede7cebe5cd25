// Stand-in for the Unity engine's audio types (AudioSource, AudioClip, AudioListener): plain holders; Play/Stop set
// isPlaying, no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_isPlaying;

        public AudioClip clip;
        public bool loop;

        public bool isPlaying
        {
            get { return m_isPlaying; }
        }

        public void Play()
        {
            m_isPlaying = clip != null;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
