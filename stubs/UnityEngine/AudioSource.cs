// Stand-in for UnityEngine's AudioSource: state only. A source plays from Play() until its
// clip's length has passed in unscaled time (forever when looping); Pause / UnPause hold the position.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        bool m_Paused;
        double m_StartReal;
        float m_PausedAt;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        float Elapsed
        {
            get { return m_Paused ? m_PausedAt : (float)(EngineLoop.s_RealTime - m_StartReal); }
        }

        public float time
        {
            get
            {
                if (!m_Playing || clip == null) return 0f;
                float t = Elapsed;
                return loop && clip.length > 0f ? t % clip.length : System.Math.Min(t, clip.length);
            }
            set
            {
                if (m_Paused) m_PausedAt = value;
                else m_StartReal = EngineLoop.s_RealTime - value;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || clip == null || !enabled || !gameObject.activeInHierarchy) return false;
                return loop || Elapsed < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartReal = EngineLoop.s_RealTime;
        }

        /// <summary>
        /// The delay is ignored and playback starts at once, whereas Unity holds the start back by
        /// that many samples.
        /// </summary>
        public void Play(ulong delay)
        {
            Play();
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_PausedAt = Elapsed;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartReal = EngineLoop.s_RealTime - m_PausedAt;
        }
    }
}
