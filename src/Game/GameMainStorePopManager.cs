/*
 * Adds analytics logging to the main store popup without changing its behaviour. Each button click
 * and back press logs an event through TallenorFlurry, and each completed purchase logs
 * On_Purchase. Event names are built from the scene, role and activity state in GameGlobalData,
 * plus a suffix chosen by MiniStoreID. The purchase listener is added and removed together with
 * the base listeners.
 */
using UnityEngine;
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine.UI;
using TabTale;

namespace Game
{
	public class GameMainStorePopManager : TallenorMainStorePopManager
	{



		[Inject]
		public IAPPurchaseDoneSignal m_PurchaseDoneSignal{ get; set; }

		[Inject]
		public TallenorGlobalRecordModel GlobalRecordModel{ get; set; }

		[Inject]
		public GameGlobalData GlobalData{ get; set; }


		/// <summary>
		/// Subscribing here and unsubscribing in RemoveListeners stops the purchase handler from
		/// firing after the popup stops listening.
		/// </summary>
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
			// A back press is logged as a click on a button named Close before the base class
			// handles it.
			SendClickFlurry ("Close");
			return base.OnBackButtonPress ();
		}

		protected override void OnUIButtonClick(TallenorUINormalButton button)
		{
			base.OnUIButtonClick (button);
			SendClickFlurry (button.name);
		}

		/// <summary>
		/// With MiniStoreID None the event is '&lt;scene&gt;_buttonStore'; otherwise the store name
		/// and 'mainStore' are appended, so Dancepack gives '&lt;scene&gt;_dancepackmainStore'. The
		/// payload keys are Clicks, Game_Duration and Session_Number.
		/// </summary>
		private void SendClickFlurry (string buttonName)
		{
			Dictionary<string, object> dianosis = new Dictionary<string, object>();

			dianosis.Add("Clicks", buttonName);
			dianosis.Add("Game_Duration", GlobalRecordModel.GameDuration);
			dianosis.Add("Session_Number", GlobalRecordModel.SessionNumber);
			string sceneName;
			if(MiniStoreID == TallenorStoreID.None)
			{
				sceneName = GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_buttonStore";
			}
			else
			{
				sceneName = GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_" + GetFlurryStoreName() + "mainStore";
			}
			
			TallenorFlurry.LogEvent(sceneName, dianosis);
		}

		void OnPurchasedDone (PurchaseIAPResult result)
		{
			// Any result other than COMPLETED is ignored. The event is always On_Purchase, and the
			// store-specific scene name goes under SceneName.
			if (result.result != IAPEventListener.PurchaseResult.COMPLETED)
				return; 

			Dictionary<string, object> dianosis = new Dictionary<string, object>();
			string sceneName = "map_buttonStore";

			if(MiniStoreID == TallenorStoreID.None)
			{
				sceneName = GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_buttonStore";
			}
			else
			{
				sceneName = GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_" + GetFlurryStoreName() + "mainStore";
			}
			
			dianosis.Add("SceneName", sceneName);
			dianosis.Add("Game_Duration", GlobalRecordModel.GameDuration);
			dianosis.Add("Session_Number", GlobalRecordModel.SessionNumber);
			TallenorFlurry.LogEvent("On_Purchase", dianosis);
		}

		private string GetFlurryStoreName()
		{
			// IDs not listed here, None included, fall back to 'item', the same value AllItems
			// gets.
			string name = "item";
			switch (MiniStoreID) 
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
	}
}
