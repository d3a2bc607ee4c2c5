namespace Game
{
	/// <summary>
	/// The gym workout phase the dancer is in.
	/// </summary>
	public enum GYMState
	{
		None,
		Jump,
		Rotate,
		Balance
	}
}
