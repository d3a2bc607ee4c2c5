namespace TabTale
{
	/// <summary>
	/// Authorisation state of the device music library, with the values the native side sends.
	/// </summary>
	public enum MusicStatus
	{
		Denied = 1,
		Authorized = 3
	}
}
