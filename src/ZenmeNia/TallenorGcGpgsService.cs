namespace ZenmeNia
{
	/// <summary>
	/// Game Center / Google Play Games: achievements and leaderboard scores go to the signed-in
	/// player's account. No platform account signs in here, so nothing is sent.
	/// </summary>
	public class TallenorGcGpgsService
	{
		public static readonly TallenorGcGpgsService Instance = new TallenorGcGpgsService();

		public bool IsGcGpgsAllowed
		{
			get { return false; }
		}

		public void SetAchievementProgressByName(string achievementId, int progress)
		{
		}

		public void SetLeaderboardScoreByName(string leaderboardId, int score)
		{
		}
	}
}
