/*
 * Registers the gym scene's two signals and two data types on top of the base scene module's
 * bindings, and unbinds them on cleanup.
 */
using UnityEngine;
using TabTale;
using Game;
using ZenmeNia;

namespace Game
{
    public class GameGYMSceneModule : TallenorSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            this.Bind<TShowSendScoreSignal>();
            this.Bind<GymSendClickSuccessSignal>();
        }

        /// <summary>
        /// Unbinds this module's signals before the base cleanup runs, the reverse order of
        /// InitSignals.
        /// </summary>
        protected override void CleanSignals()
        {
            this.Unbind<TShowSendScoreSignal>();
            this.Unbind<GymSendClickSuccessSignal>();

            base.CleanSignals();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
            this.Bind<GameGYMData>();
            this.Bind<GameNoteMiniGameData>();
        }

        /// <summary>
        /// Here the base data cleanup runs first, and this module's two data types are unbound
        /// after it.
        /// </summary>
        protected override void CleanDatas()
        {
            base.CleanDatas();
            this.Unbind<GameGYMData>();
            this.Unbind<GameNoteMiniGameData>();
        }
    }
}
