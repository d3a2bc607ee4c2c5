namespace Game
{
	/// <summary>
	/// A crew dancer's skeleton; its lower-case name is the bone holder the role is made on.
	/// </summary>
	public enum CrewBone
	{
		Ballet,
		HipHop,
		Boy
	}
}
