namespace Game
{
	/// <summary>
	/// How the player entered the current scene, for analytics.
	/// </summary>
	public enum SceneEntryFrom
	{
		None,
		From_Other,
		From_Map_Click,
		From_Invite_Click,
		From_Done_Click
	}
}
