/*
 * Plays sound through AudioSources created on first use: one looping background source and a
 * growing pool of effect sources, both on a scene-persistent root, plus one source per target
 * GameObject. An id is turned into a resource path by the table passed to Init, so Init must run
 * before any play by id. The on/off switch lives in PlayerPrefs and is checked before each play
 * starts.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Plays one looping background track, one-shot or looping effects by id or by resource path,
	/// and sounds bound to a GameObject. With the audio off nothing starts.
	/// </summary>
	public static class TallenorAudio
	{
		private const string IsOnKey = "TallenorAudioIsOn";

		private static TallenorAudioBaseData m_AudioData;
		private static GameObject m_AudioRoot;
		private static AudioSource m_BgSource;
		private static List<AudioSource> m_SoundSources = new List<AudioSource>();
		private static Dictionary<GameObject, AudioSource> m_TargetSources = new Dictionary<GameObject, AudioSource>();

		public static bool IsOn
		{
			// With no saved value the audio counts as on; the saved value lasts between launches.
			get { return PlayerPrefs.GetInt(IsOnKey, 1) == 1; }
			set
			{
				PlayerPrefs.SetInt(IsOnKey, value ? 1 : 0);
				PlayerPrefs.Save();
				// Switching off stops everything that plays, but switching on starts nothing
				// again, so callers must restart the music themselves.
				if (!value)
				{
					StopAll();
				}
			}
		}

		/// <summary>
		/// Hands the sound table to the player; the root calls it once at start-up.
		/// </summary>
		public static void Init(TallenorAudioBaseData audioData)
		{
			m_AudioData = audioData;
			m_AudioData.InitAudioDatas();
		}

		public static void PlayBgMusic(string path)
		{
			if (!IsOn || string.IsNullOrEmpty(path))
			{
				return;
			}
			AudioSource source = BgSource();
			source.clip = Resources.Load<AudioClip>(path);
			source.loop = true;
			source.Play();
			Debug.Log("Audio: background music " + path);
		}

		public static void StopBgMusic()
		{
			if (m_BgSource != null)
			{
				m_BgSource.Stop();
			}
		}

		public static void PauseBgMusic(bool pause)
		{
			if (m_BgSource == null)
			{
				return;
			}
			if (pause)
			{
				m_BgSource.Pause();
			}
			else if (IsOn)
			{
				m_BgSource.UnPause();
			}
		}

		public static void PlaySound(TallenorAudioID id, bool loop = false)
		{
			PlaySound(m_AudioData.GetAudioPath(id), loop);
		}

		public static void PlaySound(string path, bool loop)
		{
			if (!IsOn || string.IsNullOrEmpty(path))
			{
				return;
			}
			// Reuses the first idle source and adds one only when all are busy: with two effects
			// playing, a third call adds a third source. A looping effect keeps its source busy
			// until StopSound.
			AudioSource source = m_SoundSources.Find(s => s != null && !s.isPlaying);
			if (source == null)
			{
				source = Root().AddComponent<AudioSource>();
				m_SoundSources.Add(source);
			}
			Play(source, path, loop);
		}

		public static void StopSound()
		{
			m_SoundSources.ForEach(s => { if (s != null) s.Stop(); });
		}

		public static void PlayOnTarget(GameObject target, TallenorAudioID id, bool loop = false)
		{
			PlayOnTarget(target, m_AudioData.GetAudioPath(id), loop);
		}

		public static void PlayOnTarget(GameObject target, string path, bool loop = false)
		{
			if (!IsOn || target == null || string.IsNullOrEmpty(path))
			{
				return;
			}
			AudioSource source;
			// The null check also catches a source already destroyed, which is then replaced by a
			// new one on the same target.
			if (!m_TargetSources.TryGetValue(target, out source) || source == null)
			{
				// The source is put on the target itself, so it is destroyed along with that
				// object.
				source = target.AddComponent<AudioSource>();
				m_TargetSources[target] = source;
			}
			Play(source, path, loop);
		}

		public static void StopOnTarget(GameObject target)
		{
			AudioSource source;
			if (target != null && m_TargetSources.TryGetValue(target, out source) && source != null)
			{
				source.Stop();
			}
		}

		public static void PauseOnTarget(GameObject target, bool pause)
		{
			AudioSource source;
			if (target != null && m_TargetSources.TryGetValue(target, out source) && source != null)
			{
				if (pause)
				{
					source.Pause();
				}
				else if (IsOn)
				{
					source.UnPause();
				}
			}
		}

		public static void StopAll()
		{
			StopBgMusic();
			StopSound();
			foreach (AudioSource source in m_TargetSources.Values)
			{
				if (source != null)
				{
					source.Stop();
				}
			}
		}

		private static void Play(AudioSource source, string path, bool loop)
		{
			source.clip = Resources.Load<AudioClip>(path);
			source.loop = loop;
			source.Play();
			Debug.Log("Audio: " + path + (loop ? " (loop)" : string.Empty));
		}

		private static AudioSource BgSource()
		{
			if (m_BgSource == null)
			{
				m_BgSource = Root().AddComponent<AudioSource>();
			}
			return m_BgSource;
		}

		private static GameObject Root()
		{
			// True on first use and again after the root was destroyed; the cleared lists and
			// background source are then rebuilt on the new root.
			if (m_AudioRoot == null)
			{
				m_AudioRoot = new GameObject("TallenorAudio");
				// Keeps the sources alive across scene loads.
				Object.DontDestroyOnLoad(m_AudioRoot);
				m_SoundSources.Clear();
				m_TargetSources.Clear();
				m_BgSource = null;
			}
			return m_AudioRoot;
		}
	}
}
