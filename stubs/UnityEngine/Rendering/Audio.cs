// Stand-in for Unity's AudioSource and AudioClip: playback state is kept, no sound is made.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        public float length { get { return m_Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = (float)lengthSamples / frequency;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        private bool m_Mute;
        private bool m_Playing;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = System.Math.Clamp(value, 0f, 1f); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool isPlaying { get { return m_Playing; } }

        /// <summary>
        /// isPlaying then stays true until Stop, even for a clip that does not loop; in Unity it
        /// turns false once the clip ends.
        /// </summary>
        public void Play() { m_Playing = m_Clip != null; }
        public void Stop() { m_Playing = false; }

        // A one-shot overlaps the current clip and is not reported by isPlaying.
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
