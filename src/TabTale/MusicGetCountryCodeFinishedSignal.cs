/*
 * Carries the country code string, passed through unchanged by MusicManagerEvents.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace TabTale
{
    public class MusicGetCountryCodeFinishedSignal : Signal<string>
    {
    }
}
