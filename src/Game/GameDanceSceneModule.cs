/*
 * Registers the dance scene's signal types and its GameDanceData with the scene module's bindings
 * on setup and removes them on cleanup. A signal must be bound here before injected listeners,
 * such as the category buttons, can receive it.
 */
using UnityEngine;

using ZenmeNia;

namespace Game
{
	public class GameDanceSceneModule : TallenorSceneModuleBase
	{
		protected override void InitSignals ()
		{
			base.InitSignals ();
			Bind<GameDanceStageCategoryBtnClickSignal> ();
			Bind<GameDanceStageItemBtnClickSignal> ();
			Bind<GameDanceSkillItemBtnClickSignal> ();
			Bind<GameTalkDialogCloseSignal> ();
			Bind<GameDanceEffectCategoryBtnClickSignal> ();
			Bind<GameDanceEffectStageItemClickSignal>();
			Bind<GameDanceEffectLightItemClickSignal> ();
			Bind<GameDanceEffectDanceItemClickSignal> ();
			Bind<GameDanceEffectInteractiveItemCliskSignal> ();
		}

		/// <summary>
		/// Unbinds the same nine signals that InitSignals binds, then lets the base clean its own
		/// last, the reverse of setup order.
		/// </summary>
		protected override void CleanSignals ()
		{
			Unbind<GameDanceStageCategoryBtnClickSignal> ();
			Unbind<GameDanceStageItemBtnClickSignal> ();
			Unbind<GameDanceSkillItemBtnClickSignal> ();
			Unbind<GameTalkDialogCloseSignal> ();
			Unbind<GameDanceEffectCategoryBtnClickSignal> ();
			Unbind<GameDanceEffectStageItemClickSignal>();
			Unbind<GameDanceEffectLightItemClickSignal> ();
			Unbind<GameDanceEffectDanceItemClickSignal> ();
			Unbind<GameDanceEffectInteractiveItemCliskSignal> ();
			base.CleanSignals ();
		}

		protected override void InitDatas ()
		{
			base.InitDatas ();
			Bind<GameDanceData> ();
		}

		/// <summary>
		/// Base data is cleaned before GameDanceData is unbound.
		/// </summary>
		protected override void CleanDatas ()
		{
			base.CleanDatas ();
			Unbind<GameDanceData> ();
		}
	}
}
