/*
 * Carries the music status parsed from its numeric text.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale
{
    public class MusicReceivedMusicStatusSignal : Signal<MusicStatus>
    {
    }
}
