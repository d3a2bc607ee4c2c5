namespace Game
{
	/// <summary>
	/// Customization tabs, in tab order. The names build sprite paths and the values are saved.
	/// </summary>
	public enum GameHomeCategory
	{
		None,
		EyeBall,
		EyeBrow,
		SkinColor,
		FaceSize,
		EyeSize,
		NoseSize,
		MouthSize
	}
}
