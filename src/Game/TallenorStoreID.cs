namespace Game
{
	/// <summary>
	/// The store's products.
	/// </summary>
	public enum TallenorStoreID
	{
		None,
		FullVersion,
		AllItems,
		Allmoves,
		Dancepack,
		Dancetime,
		Doctor,
		Photobooth,
		SPA
	}
}
