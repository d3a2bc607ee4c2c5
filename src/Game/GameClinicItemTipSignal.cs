/*
 * Signal carrying a clinic item id and a show or hide flag for that tool's hint.
 */
using strange.extensions.signal.impl;

namespace Game
{
    public class GameClinicItemTipSignal : Signal<GameClinicItemId,bool> {}
}
