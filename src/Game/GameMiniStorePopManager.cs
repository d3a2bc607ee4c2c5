/*
 * Logs analytics for the mini store popup the same way the main store does for clicks, back
 * presses and completed purchases. Here the scene name always ends in '_' + store name +
 * 'miniStore', with no separate case for MiniStoreID None. The purchase listener follows the base
 * listener lifecycle.
 */
using UnityEngine;
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine.UI;
using TabTale;

namespace Game
{
	public class GameMiniStorePopManager : MiniStoreManager
	{



		[Inject]
		public IAPPurchaseDoneSignal m_PurchaseDoneSignal{ get; set; }
		[Inject]
		public TallenorGlobalRecordModel GlobalRecordModel{ get; set; }
		
		[Inject]
		public GameGlobalData GlobalData{ get; set; }


		protected override void AddListeners ()
		{
			base.AddListeners ();
			m_PurchaseDoneSignal.AddListener (OnPurchasedDone);
		}
		
		protected override void RemoveListeners ()
		{
			
			
			base.RemoveListeners ();
			m_PurchaseDoneSignal.RemoveListener (OnPurchasedDone);

		}

		protected override bool OnBackButtonPress ()
		{
			// Logs the back press as a Close click, then returns whatever the base class decides
			// about the event.
			SendClickFlurry ("Close");
			return base.OnBackButtonPress ();
		}
		
		protected override void OnUIButtonClick			 (TallenorUINormalButton button)
		{
			base.OnUIButtonClick (button);
			SendClickFlurry (button.name);
		}
		
		/// <summary>
		/// For example, in the Photobooth store the event name becomes
		/// '&lt;scene&gt;_photoboothminiStore', with the button's GameObject name under Clicks.
		/// </summary>
		void SendClickFlurry (string buttonName)
		{
			Dictionary<string, object> dianosis = new Dictionary<string, object>();
			
			dianosis.Add("Clicks", buttonName);
			dianosis.Add ("Game_Duration", GlobalRecordModel.GameDuration);
			dianosis.Add("Session_Number", GlobalRecordModel.SessionNumber);
			string sceneName = GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_" + GetFlurryStoreName() + "miniStore";;
			TallenorFlurry.LogEvent(sceneName, dianosis);
		}

		string GetFlurryStoreName()
		{
			// Any unlisted ID, None included, yields 'item', so such a store logs as
			// '<scene>_itemminiStore'.
			string name = "item";
			switch(MiniStoreID)
			{
			case TallenorStoreID.AllItems:
				name = "item";
				break;
				
			case TallenorStoreID.Allmoves:
				name = "allmoves";
				break;
				
			case TallenorStoreID.Dancepack:
				name = "dancepack";
				break;
				
			case TallenorStoreID.Dancetime:
				name = "dancetime";
				break;
				
			case TallenorStoreID.Doctor:
				name = "doctor";
				break;
				
			case TallenorStoreID.Photobooth:
				name = "photobooth";
				break;
				
			case TallenorStoreID.SPA:
				name = "spa";
				break;
			}
			
			return name; 
		}

		void OnPurchasedDone (PurchaseIAPResult result)
		{
			// Only COMPLETED purchases reach the log. The event is always On_Purchase, and the
			// store-specific name goes into SceneName.
			if (result.result != IAPEventListener.PurchaseResult.COMPLETED)
				return; 
			
			Dictionary<string, object> dianosis = new Dictionary<string, object>();
			dianosis.Add("SceneName", GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_" + GetFlurryStoreName() + "miniStore");
			dianosis.Add("Game_Duration", GlobalRecordModel.GameDuration);
			dianosis.Add("Session_Number", GlobalRecordModel.SessionNumber);
			TallenorFlurry.LogEvent("On_Purchase", dianosis);
		}
		
	}
}
