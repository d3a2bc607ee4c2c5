/*
 * Parameterless signal dispatched when a song finishes playing.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
    public class MusicSongPlayingFinishSignal : Signal
    {
    }
}
