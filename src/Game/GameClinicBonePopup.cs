/*
 * Counts finish events in the bone popup. The fifth call marks the bone step done in the injected
 * clinic data and closes the popup.
 */
using UnityEngine;
using TabTale;
using ZenmeNia;

namespace Game
{
    public class GameClinicBonePopup : TallenorGenericPopupBase
    {
        private int mFinish;
        [Inject]
        public GameClinicData clinicData { get; set; }
        public GameClinicBonePopup() { }
        public void AddFinish()
        {
            mFinish++;
            // Any call after the fifth also passes this test, so it sets the flag and calls
            // CloseBtnClick again.
            if (mFinish >= 5)
            {
                clinicData.boneFinish = true;
                CloseBtnClick();
            }
        }
    }
}
