// Stand-in for UnityEngine's SystemInfo: a desktop machine.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return "Linux desktop"; }
        }

        public static string deviceModel
        {
            get { return "Desktop"; }
        }

        public static string deviceName
        {
            get { return "desktop"; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return "00000000000000000000000000000000"; }
        }

        public static int systemMemorySize
        {
            get { return 8192; }
        }
    }
}
