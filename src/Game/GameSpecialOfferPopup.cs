/*
 * Logs analytics for the special offer popup. Every click and back press goes to
 * '<scene>_specialOfferStore', and completed purchases go to On_Purchase with the scene recorded
 * under SceneName. While the first-time flow is unfinished, a click on the Full Version button
 * logs one extra event chosen by role.
 */
using System;
using UnityEngine;
using ZenmeNia;
using System.Collections.Generic;
using TabTale;

namespace Game
{
	public class GameSpecialOfferPopup : TallenorGenericPopupBase
	{
		protected override void OnUIButtonClick(TallenorUINormalButton button)
		{
			base.OnUIButtonClick (button);
			
			SendClickFlurry(button.name);
			
			// Fires only while the first-time flow is unfinished and only for a button whose
			// GameObject name is exactly 'Full Version'. Ballet logs the 18a event, and every
			// other role logs the 18b event.
			if(!GlobalData.FirstTimeFlowFinished && button.name == "Full Version")
			{
				if(GlobalData.curRole == GameRoleID.Ballet)
				{
					TallenorFlurry.LogEvent("FirstTimeFlow_18a_SpecialOffer_FullVersion_Clicked_Ballerina");
				}
				else
				{
					TallenorFlurry.LogEvent("FirstTimeFlow_18b_SpecialOffer_FullVersion_Clicked_HipHop");
				}
			}
		}

		[Inject]
		public TallenorGlobalRecordModel GlobalRecordModel{ get; set; }
		[Inject]
		public GameGlobalData GlobalData{ get; set; }

		[Inject]
		public IAPPurchaseDoneSignal m_PurchaseDoneSignal{ get; set; }

		protected override	void AddListeners()
		{
			// The signal subscription is made before the base listeners, while RemoveListeners
			// drops it after them.
			m_PurchaseDoneSignal.AddListener (OnPurchasedDone);
			base.AddListeners();
		}
		
		protected override	void RemoveListeners()
		{
			base.RemoveListeners();
			m_PurchaseDoneSignal.RemoveListener (OnPurchasedDone);
		}
		
		protected override bool OnBackButtonPress()
		{
			SendClickFlurry ("Close");
			return base.OnBackButtonPress();
		}

		void SendClickFlurry (string buttonName)
		{
			Dictionary<string, object> dianosis = new Dictionary<string, object>();
			
			dianosis.Add("Clicks", buttonName);
			dianosis.Add ("Game_Duration", GlobalRecordModel.GameDuration);
			dianosis.Add("Session_Number", GlobalRecordModel.SessionNumber);
			string sceneName = GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole,GlobalData.ActivityOpen) + "_specialOfferStore"; 
			
			TallenorFlurry.LogEvent(sceneName, dianosis);
		}
		
		
		void OnPurchasedDone (PurchaseIAPResult result)
		{
			if (result.result != IAPEventListener.PurchaseResult.COMPLETED)
				return; 
			Dictionary<string, object> dianosis = new Dictionary<string, object>();
			
			// SceneName here uses '_SpecialOfferStore' with a capital S, so analytics filters on
			// it must use this exact spelling.
			dianosis.Add("SceneName", GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_SpecialOfferStore");
		
			dianosis.Add ("Game_Duration", GlobalRecordModel.GameDuration);
			dianosis.Add("Session_Number", GlobalRecordModel.SessionNumber);
			TallenorFlurry.LogEvent("On_Purchase", dianosis);
		}
	}
}
