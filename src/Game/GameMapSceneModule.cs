/*
 * Adds the map scene's four signals and the dressup data to the scene module's bindings, and
 * removes the same ones again on cleanup.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameMapSceneModule : TallenorSceneModuleBase
    {
        protected override void InitSignals ()
        {
            // Base signals are bound first here, while CleanSignals removes them last, so the two
            // steps run in mirror order.
            base.InitSignals ();
			Bind<GameCurrentRoleChangeSignal> ();
			Bind<GameCrewPreviewSwitchSignal> ();

            Bind<RankIemVideoClickSignal>();
			Bind<GameDanceEffectStageItemClickSignal> ();
        }

        protected override void CleanSignals ()
        {
			Unbind<GameCurrentRoleChangeSignal> ();
			Unbind<GameCrewPreviewSwitchSignal> ();
			Unbind<RankIemVideoClickSignal>();
			Unbind<GameDanceEffectStageItemClickSignal> ();
            // Runs after this class's unbinds, the reverse of InitSignals.
            base.CleanSignals ();
        }

        protected override void InitDatas() {
            base.InitDatas();

            Bind<TallenorDressupData>();
        }
        protected override void CleanDatas() {
            // Unlike CleanSignals, the base data cleanup runs before this class's unbind.
            base.CleanDatas();

            Unbind<TallenorDressupData>();
        }
    }
}
