// Stand-in for TabTale's publishing locations (TabTale.Publishing.LocationResult,
// TabTale.LocationClosedSignal): the signal a closed ad location would raise; never dispatched here.
using strange.extensions.signal.impl;

namespace TabTale.Publishing
{
    /// <summary>
    /// What a closed ad location reports.
    /// </summary>
    public class LocationResult
    {
    }
}

namespace TabTale
{
    public class LocationClosedSignal : Signal<TabTale.Publishing.LocationResult>
    {
    }
}
