using System.Collections.Generic;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// The sound table: maps each TallenorAudioID to the resource path of its clip.
	/// </summary>
	public abstract class TallenorAudioBaseData
	{
		private Dictionary<TallenorAudioID, string> m_AudioPaths = new Dictionary<TallenorAudioID, string>();

		public virtual void InitAudioDatas()
		{
		}

		protected void AddAudioData(TallenorAudioID id, string resourcePath)
		{
			m_AudioPaths[id] = resourcePath;
		}

		/// <summary>
		/// Null for an id that has no clip, None included.
		/// </summary>
		public string GetAudioPath(TallenorAudioID id)
		{
			string path;
			m_AudioPaths.TryGetValue(id, out path);
			return path;
		}
	}
}
