namespace Game
{
	/// <summary>
	/// The bones of a dancer that scripts follow.
	/// </summary>
	public enum TallenorRoleBoneID
	{
		Head,
		Root
	}
}
