namespace Game
{
	/// <summary>
	/// The side of the pair a crew dancer stands on: team slot 0 is left, slot 1 right.
	/// </summary>
	public enum MapCrewPosition
	{
		LEFT,
		RIGHT
	}
}
