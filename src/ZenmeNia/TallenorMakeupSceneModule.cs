namespace ZenmeNia
{
	/// <summary>
	/// Binds the makeup framework's signals (paint, paint end, clear) while a makeup scene is open.
	/// </summary>
	public class TallenorMakeupSceneModule : TallenorSceneModuleBase
	{
		protected override void InitSignals()
		{
			base.InitSignals();
			Bind<TallenorMakeupPaintSignal>();
			Bind<TallenorMakeupPaintEndSignal>();
			Bind<MakeupClearSignal>();
		}

		protected override void CleanSignals()
		{
			Unbind<TallenorMakeupPaintSignal>();
			Unbind<TallenorMakeupPaintEndSignal>();
			Unbind<MakeupClearSignal>();
			base.CleanSignals();
		}
	}
}
