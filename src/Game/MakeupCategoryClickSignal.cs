/*
 * Signal that carries a clicked category button to every subscribed category button.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Game;

namespace Game
{
    public class MakeupCategoryClickSignal : Signal<MakeupCategoryButton>
    {
    }
}
