// Stand-in for UnityEngine's SystemInfo: a desktop machine.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return "Linux desktop"; }
        }
    }
}
