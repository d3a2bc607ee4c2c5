using Game;

namespace ZenmeNia
{
	/// <summary>
	/// A store popup for one product: TallenorMainController.ShowMiniStorePopup and
	/// ShowSceneLockPopup open it with that product as MiniStoreID. Closing it dispatches its key
	/// ("MiniStore", "SceneLock"), on which scenes read their locks again; a scene lock closed with
	/// its product still unbought then leaves the locked scene for the Map.
	/// </summary>
	public class MiniStoreManager : TallenorGenericPopupBase
	{
		public TallenorStoreID MiniStoreID = TallenorStoreID.None;

		protected override void ClosePopup()
		{
			base.ClosePopup();
			if (m_PopupKey == "SceneLock" && !TallenorStoreControl.Instance.IsPurchased(MiniStoreID))
			{
				TallenorMainController.EnterScene(TallenorSceneID.Map);
			}
		}
	}
}
