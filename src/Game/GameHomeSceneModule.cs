/*
 * Registers the home scene's category and item click signals when the scene starts and removes
 * them on cleanup, so the injected signal properties in the home classes resolve. Data setup is
 * left to the base class.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameHomeSceneModule : TallenorSceneModuleBase
    {

        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<GameHomeCategoryBtnClickSignal>();
            Bind<GameHomeItemBtnClickSignal>();
        }

        protected override void CleanSignals()
        {
            Unbind<GameHomeCategoryBtnClickSignal>();
            Unbind<GameHomeItemBtnClickSignal>();
            base.CleanSignals();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
        }

        protected override void CleanDatas()
        {
            base.CleanDatas();
        }
    }
}
