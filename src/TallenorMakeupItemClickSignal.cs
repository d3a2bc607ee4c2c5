/*
 * Signal whose payload is the clicked MakeupItemButton.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Game;
public class TallenorMakeupItemClickSignal : Signal<MakeupItemButton>
{
}
