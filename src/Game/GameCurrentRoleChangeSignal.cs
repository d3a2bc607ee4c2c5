/*
 * A parameterless signal; the map door and results views re-run their refresh whenever it is
 * dispatched.
 */
using ZenmeNia;
namespace Game
{
    public class GameCurrentRoleChangeSignal : strange.extensions.signal.impl.Signal
    {
    }
}
