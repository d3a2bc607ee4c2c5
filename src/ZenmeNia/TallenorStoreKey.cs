namespace ZenmeNia
{
	/// <summary>
	/// Text keys of the store and video lists; with no localisation table a key shows as it is,
	/// so each is also its English text. DanceNo holds the "XX" that the video number replaces.
	/// </summary>
	public static class TallenorStoreKey
	{
		public const string Empty = "Empty";
		public const string DanceNo = "Dance NO.XX";
	}
}
