namespace ZenmeNia
{
	/// <summary>
	/// The saved record of which items are bought for good and which are unlocked for this visit
	/// only (by a rewarded video).
	/// </summary>
	public interface ITallenorLockStateModel
	{
		bool IsPurchased(string itemId);

		bool IsTempUnlocked(string itemId);

		void PurchaseItem(string itemId);

		void TempUnlockItem(string itemId);

		void ClearTempUnlockFlags();
	}
}
