namespace Game
{
	/// <summary>
	/// The map's sub-screen, timed for analytics; None is where a visit starts.
	/// </summary>
	public enum MapSceneStatus
	{
		MapScene_None,
		MapScene_Map,
		MapScene_ActivitySelection,
		MapScene_CrewSelection,
		MapScene_MyVideo,
		MapScene_Profile
	}
}
