/*
 * Signal carrying the dress-up item button whose item was just added or removed.
 */
using strange.extensions.signal.impl;
using ZenmeNia;
using UnityEngine;

namespace Game
{
    public class TallenorDressupItemBtnClickSignal : Signal<TallenorDressupItemButton> { }
}
