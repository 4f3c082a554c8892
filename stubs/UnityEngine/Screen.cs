// Stand-in for Unity's UnityEngine.Screen: a 1080 x 1920 portrait phone.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        /// <summary>
        /// Applies the new size at once and ignores fullscreen; Unity switches after the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void Clear()
        {
            width = 1080;
            height = 1920;
        }
    }
}
