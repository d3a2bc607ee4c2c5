namespace Game
{
	/// <summary>
	/// The gym difficulty picked in the choose-level popup.
	/// </summary>
	public enum GYMLevelType
	{
		Easy = 0,
		Medium,
		Hard
	}
}
