/*
 * Strange IoC signal types for the dance scene; each type argument is the payload handed to
 * listeners, such as the clicked category button.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Game
{
	public class GameDanceStageCategoryBtnClickSignal : Signal<GameDanceStageCategoryButton> {}
	public class GameDanceStageItemBtnClickSignal : Signal<GameDanceStageItemButton,bool> {}
	public class GameDanceEffectCategoryBtnClickSignal : Signal<GameDanceEffectCategoryButton> {}
}
