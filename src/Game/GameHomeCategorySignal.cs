/*
 * Signals that carry the clicked category or item button to every listener.
 */
using strange.extensions.signal.impl;

namespace Game
{

    public class GameHomeCategoryBtnClickSignal : Signal<GameHomeCategoryButton> { };
    public class GameHomeItemBtnClickSignal : Signal<GameHomeItemButton> { };
}
