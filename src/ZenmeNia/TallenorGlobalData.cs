using Game;

namespace ZenmeNia
{
	/// <summary>
	/// App-wide state the framework keeps for the scene flow: the scene being played and the one
	/// before it.
	/// </summary>
	public class TallenorGlobalData
	{
		public TallenorSceneID CurSceneID = TallenorSceneID.None;
		public TallenorSceneID FrontSceneID = TallenorSceneID.None;

		public virtual bool IsDebugMode
		{
			get { return false; }
		}

		/// <summary>
		/// Ends every rewarded-video unlock that lasts only for the current visit.
		/// </summary>
		public virtual void ClearRvRelease()
		{
		}
	}
}
