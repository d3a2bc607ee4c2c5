/*
 * Empty subclass of strange's Signal<bool>, giving a separate signal type that carries one bool.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
    public class MusicSongIsPreparedToPlaySignal : Signal<bool>
    {
    }
}
