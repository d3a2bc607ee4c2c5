using ZenmeNia;

namespace Game
{
	/// <summary>
	/// One dancer of a dance team: the lead (m_Index 0) or a crew member.
	/// </summary>
	public class GameDanceRoleBaseData
	{
		public GameRoleID roleID;

		public int m_Index;

		public bool isMainRole;

		public bool isBoy;

		public TallenorRoleEntity role;

		public GameReplaceAnimatorControl Animation;
	}
}
