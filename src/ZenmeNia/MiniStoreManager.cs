using Game;

namespace ZenmeNia
{
	/// <summary>
	/// A store popup for one product: TallenorMainController.ShowMiniStorePopup and
	/// ShowSceneLockPopup open it with that product as MiniStoreID. Closing it dispatches its key
	/// ("MiniStore", "SceneLock"), on which scenes read their locks again.
	/// </summary>
	public class MiniStoreManager : TallenorGenericPopupBase
	{
		public TallenorStoreID MiniStoreID = TallenorStoreID.None;
	}
}
