/*
 * Carries true when the Apple Music picker was cancelled and false for the local picker.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale
{
    public class MusicUserDidCancelPickingSignal : Signal<bool>
    {
    }
}
