/*
 * Dress-up scene module that binds the two dress-up click signals and TallenorDressupData when the
 * scene is set up, and unbinds them on cleanup.
 */
using UnityEngine;

namespace Game
{
    public class TallenorDressupSceneModule : ZenmeNia.TallenorSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();

            Bind<TallenorDressupCategoryBtnClickSignal>();
            Bind<TallenorDressupItemBtnClickSignal>();
        }

        protected override void CleanSignals()
        {
            // Its own signals are unbound before the base cleanup, the reverse of the order in
            // InitSignals.
            Unbind<TallenorDressupCategoryBtnClickSignal>();
            Unbind<TallenorDressupItemBtnClickSignal>();
            base.CleanSignals();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
            Bind<TallenorDressupData>();
        }

        protected override void CleanDatas()
        {
            base.CleanDatas();
            Unbind<TallenorDressupData>();
        }
    }
}
