namespace Game
{
	/// <summary>
	/// A dance style, or the boy who dances with the crews. None and Invalid mean no role is set.
	/// </summary>
	public enum GameRoleID
	{
		Ballet,
		HipHop,
		Boy,
		None,
		Invalid
	}
}
