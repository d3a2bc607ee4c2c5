/*
 * Carries a MusicSongInfo built from the picked song id and its source.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale
{
    public class MusicPickedSongSignal : Signal<MusicSongInfo>
    {
    }
}
