// Stand-in for TabTale's connectivity check (TabTale.NetworkCheck): always offline.
namespace TabTale
{
    /// <summary>
    /// Reports no internet connection, so the game keeps its built-in, offline content.
    /// </summary>
    public class NetworkCheck
    {
        public bool HasInternetConnection()
        {
            return false;
        }
    }
}
