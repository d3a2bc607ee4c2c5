using Game;

namespace ZenmeNia
{
	/// <summary>
	/// What a lock state control needs to know about one item: its id in the state model, the store
	/// product that also unlocks it, its price, how it unlocks and its analytics key.
	/// </summary>
	public class TallenorLockableItemData
	{
		public string itemId = string.Empty;

		public TallenorStoreID storeProductId = TallenorStoreID.None;

		public int price = 0;

		public TallenorLockType lockType = TallenorLockType.Non;

		public string flurryKey = string.Empty;
	}
}
