namespace Game
{
	/// <summary>
	/// Whether a dance clip plays from the animator as it is or is loaded into it first.
	/// </summary>
	public enum AnimationDataType
	{
		Normal,
		Load
	}
}
