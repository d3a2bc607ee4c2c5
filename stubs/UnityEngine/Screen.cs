// Stand-in for UnityEngine's Screen: a fixed 1024x768 landscape screen.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        LandscapeLeft = 3,
        LandscapeRight = 4
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }

        /// <summary>
        /// Only stored; unlike Unity, the screen never rotates.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }
}
