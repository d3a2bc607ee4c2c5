namespace Game
{
	/// <summary>
	/// Which DJ talk bubble is shown or just closed.
	/// </summary>
	public enum DanceDialogType
	{
		DanceDialog_DanceVideo,
		DanceDialog_DanceResult
	}
}
