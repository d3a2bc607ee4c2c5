namespace Game
{
	/// <summary>
	/// How far the player got in a scene, for analytics.
	/// </summary>
	public enum SceneProgressType
	{
		Progress_0,
		Progress_1,
		Progress_2
	}
}
