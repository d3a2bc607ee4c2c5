using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Names of the dancer roles.
	/// </summary>
	public static class TallenorRoleConfig
	{
		/// <summary>
		/// The role's label text key, e.g. "Ballet".
		/// </summary>
		public static string GetRoleLabel(GameRoleID roleID)
		{
			return roleID.ToString();
		}
	}
}
