using TabTale;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// Session counters kept across runs: sessions started, seconds played in all sessions, scenes
	/// entered with the Done button, and whether the first-time flow is over.
	/// </summary>
	public class TallenorGlobalRecordModel : StateModel<TallenorGlobalRecordData>
	{
		private float m_CountedUntil;

		/// <summary>
		/// Counts a new session; the root calls it once at start-up.
		/// </summary>
		public void StartSession()
		{
			m_CountedUntil = Time.realtimeSinceStartup;
			this._data.sessionNumber++;
			SaveRecord();
		}

		public int SessionNumber
		{
			get { return this._data.sessionNumber; }
		}

		/// <summary>
		/// Whole seconds played, this session included.
		/// </summary>
		public int GameDuration
		{
			get { return (int)(this._data.gameDuration + Time.realtimeSinceStartup - m_CountedUntil); }
		}

		public int FunnelSceneCount
		{
			get { return this._data.funnelSceneCount; }
			set
			{
				this._data.funnelSceneCount = value;
				SaveRecord();
			}
		}

		public bool FirstTimeFlowOver
		{
			get { return this._data.firstTimeFlowOver; }
			set
			{
				this._data.firstTimeFlowOver = value;
				SaveRecord();
			}
		}

		/// <summary>
		/// Adds the time played since the last save before writing the record.
		/// </summary>
		private void SaveRecord()
		{
			this._data.gameDuration += Time.realtimeSinceStartup - m_CountedUntil;
			m_CountedUntil = Time.realtimeSinceStartup;
			Save();
		}
	}
}
