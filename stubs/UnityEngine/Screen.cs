// Stand-in for Unity's UnityEngine.Screen: a 1080 x 1920 portrait phone.
namespace UnityEngine
{
    /// <summary>Screen size in pixels; SetResolution changes it.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static float dpi => 420f;
        public static Rect safeArea => new Rect(0f, 0f, width, height);
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Clear()
        {
            width = 1080;
            height = 1920;
            fullScreen = true;
            orientation = ScreenOrientation.Portrait;
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
