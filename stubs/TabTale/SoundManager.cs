// Stand-in for TabTale's sound manager (TabTale.SoundManager, TabTale.SoundLayer): keeps each
// layer's muted/paused state and the sounds said to be playing; it plays nothing itself.
using System.Collections.Generic;

namespace TabTale
{
    public enum SoundLayer
    {
        Main,
        Music,
    }

    /// <summary>
    /// State only: which layers are muted or paused and which sounds play on each layer.
    /// </summary>
    public class SoundManager
    {
        private readonly HashSet<SoundLayer> m_Muted = new HashSet<SoundLayer>();
        private readonly HashSet<SoundLayer> m_Paused = new HashSet<SoundLayer>();
        private readonly Dictionary<SoundLayer, List<string>> m_Playing = new Dictionary<SoundLayer, List<string>>();

        public SoundManager()
        {
        }

        public bool IsLayerMuted(SoundLayer layer)
        {
            return m_Muted.Contains(layer);
        }

        /// <summary>
        /// The player's sound setting: nothing in the game mutes a layer itself.
        /// </summary>
        public void MuteSoundLayer(SoundLayer layer)
        {
            m_Muted.Add(layer);
        }

        public void UnMuteSoundLayer(SoundLayer layer)
        {
            m_Muted.Remove(layer);
        }

        public void PauseSoundLayer(SoundLayer layer)
        {
            m_Paused.Add(layer);
        }

        public void UnPauseSoundLayer(SoundLayer layer)
        {
            m_Paused.Remove(layer);
        }

        public void StopSoundLayer(SoundLayer layer)
        {
            m_Playing.Remove(layer);
        }

        /// <summary>
        /// Records the sounds as playing on the layer (loop or not, they stay until stopped).
        /// </summary>
        public void PlaySound(List<string> sounds, SoundLayer layer, bool loop)
        {
            if (sounds == null)
            {
                return;
            }
            List<string> playing = GetPlayingList(layer);
            foreach (string sound in sounds)
            {
                if (!playing.Contains(sound))
                {
                    playing.Add(sound);
                }
            }
        }

        public void StopSound(List<string> sounds, SoundLayer layer)
        {
            if (sounds == null)
            {
                return;
            }
            List<string> playing = GetPlayingList(layer);
            foreach (string sound in sounds)
            {
                playing.Remove(sound);
            }
        }

        private List<string> GetPlayingList(SoundLayer layer)
        {
            List<string> playing;
            if (!m_Playing.TryGetValue(layer, out playing))
            {
                playing = new List<string>();
                m_Playing[layer] = playing;
            }
            return playing;
        }
    }
}
