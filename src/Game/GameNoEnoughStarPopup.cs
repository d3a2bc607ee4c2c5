/*
 * Popup for the not-enough-stars store. It logs each button click and back press to Flurry, and
 * also each successful purchase made while it is listening. Event names come from the current
 * scene, role and activity state with a fixed suffix. Each event also carries game duration and
 * session number from the global record model.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;

namespace Game
{
    public class GameNoEnoughStarPopup : TallenorGenericPopupBase
    {
        [Inject]
        public TallenorGlobalRecordModel GlobalRecordModel { get; set; }
        [Inject]
        public GameGlobalData GlobalData { get; set; }
        [Inject]
        public IAPPurchaseDoneSignal m_PurchaseDoneSignal { get; set; }

        protected override void AddListeners()
        {
            // The listener is added before the base listeners and removed after them.
            m_PurchaseDoneSignal.AddListener (OnPurchasedDone);
            base.AddListeners();
        }
        protected override void RemoveListeners()
        {
            base.RemoveListeners ();
            m_PurchaseDoneSignal.RemoveListener(OnPurchasedDone);
        }
        protected override void OnUIButtonClick (TallenorUINormalButton button)
        {
            base.OnUIButtonClick (button);
            // The button's GameObject name becomes the Clicks value.
            SendClickFlurry (button.name);
        }

        protected override bool OnBackButtonPress ()
        {
            // A back press is logged as a click named Close before the base handles it.
            SendClickFlurry ("Close");
            return base.OnBackButtonPress ();
        }
        void SendClickFlurry(string buttonName)
        {
            Dictionary<string, object> tFlurryParam = new Dictionary<string, object> ();
            tFlurryParam.Add ("Clicks", buttonName);
            tFlurryParam.Add ("Game_Duration", GlobalRecordModel.GameDuration);
			tFlurryParam.Add ("Session_Number", GlobalRecordModel.SessionNumber);
            // The scene name goes into the event name itself, for example a scene name S gives the
            // event S_notEnoughStarStore.
            TallenorFlurry.LogEvent (GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_notEnoughStarStore", tFlurryParam);
        }
        void OnPurchasedDone(PurchaseIAPResult result)
        {
            // Only Ok transactions are logged; any other result is ignored.
            if (result.result != TransactionResult.Ok) {
                return;
            }
            Dictionary<string, object> tFlurryParam = new Dictionary<string, object> ();
            // Here the scene goes into a SceneName parameter under the fixed On_Purchase event,
            // unlike click events.
            tFlurryParam.Add("SceneName", GameFlurry.GetSceneFlurryName(GlobalData.CurSceneID, GlobalData.curRole, GlobalData.ActivityOpen) + "_notEnoughStarStore");
            tFlurryParam.Add ("Game_Duration", GlobalRecordModel.GameDuration);
            tFlurryParam.Add ("Session_Number", GlobalRecordModel.SessionNumber);
            TallenorFlurry.LogEvent ("On_Purchase", tFlurryParam);
        }
    }
}
