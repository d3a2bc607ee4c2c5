namespace ZenmeNia
{
	/// <summary>
	/// How a locked item is unlocked: free, by a rewarded video or by a purchase.
	/// </summary>
	public enum TallenorLockType
	{
		Non,
		RV,
		IAP
	}
}
