namespace ZenmeNia
{
	/// <summary>
	/// Game Center / Google Play Games: achievements and the leaderboard are sent only while the
	/// player is signed in. No sign-in service runs here, so nothing is sent.
	/// </summary>
	public class TallenorGcGpgsService
	{
		public static readonly TallenorGcGpgsService Instance = new TallenorGcGpgsService();

		/// <summary>
		/// True while signed in.
		/// </summary>
		public bool IsGcGpgsAllowed
		{
			get { return false; }
		}

		/// <summary>
		/// Not signed in: not sent.
		/// </summary>
		public void SetAchievementProgressByName(string achievementId, int progress)
		{
		}

		/// <summary>
		/// Not signed in: not sent.
		/// </summary>
		public void SetLeaderboardScoreByName(string leaderboardId, int score)
		{
		}
	}
}
