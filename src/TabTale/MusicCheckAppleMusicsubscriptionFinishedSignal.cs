/*
 * Carries the parsed subscription result, which is false when the text could not be parsed.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale
{
    public class MusicCheckAppleMusicsubscriptionFinishedSignal : Signal<bool>
    {
    }
}
