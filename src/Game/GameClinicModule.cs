
/*
 * Scene module that binds the five clinic signals plus GameClinicData and GameData on init and
 * unbinds them on cleanup.
 */
namespace Game
{
	public class GameClinicModule : ZenmeNia.TallenorSceneModuleBase
	{
		protected override void InitSignals()
		{
			base.InitSignals();
			
			Bind<GameClinicItemTipSignal>();
			Bind<GameClinicIdleAnimLoopSignal>();
			Bind<GameClinicItemFindSignal>();
			Bind<GameClinicItemFinishSignal>();
			Bind<GameClinicItemStartSignal>();
		}

        /// <summary>
        /// Unbinds the same signals, calling base last, whereas init calls base first.
        /// </summary>
        protected override void CleanSignals()
        {
			Unbind<GameClinicItemTipSignal>();
			Unbind<GameClinicIdleAnimLoopSignal>();
			Unbind<GameClinicItemFindSignal>();
			Unbind<GameClinicItemFinishSignal>();
			Unbind<GameClinicItemStartSignal>();

			base.CleanSignals();
		}

		protected override void InitDatas()
		{
			base.InitDatas();

			Bind<GameClinicData>();
			Bind<GameData>();
		}

		protected override void CleanDatas()
		{
			Unbind<GameClinicData>();
			Unbind<GameData>();

			base.CleanDatas();
		}
	}
}
