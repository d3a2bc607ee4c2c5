namespace ZenmeNia
{
	/// <summary>
	/// Why the mini store opened.
	/// </summary>
	public enum TallenorMiniStoreOpenType
	{
		ItemClickMiniStore
	}
}
