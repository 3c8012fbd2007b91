// Stand-in for the Unity engine: UnityEngine.Screen and UnityEngine.SleepTimeout (a fixed 1280x720 screen).
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1280;

        public static int height { get; private set; } = 720;

        /// <summary>
        /// This is always 160 here, while Unity reports the device's value, or 0 when it is
        /// unknown.
        /// </summary>
        public static float dpi { get { return 160f; } }

        public static bool fullScreen { get; set; } = true;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetToDefaults()
        {
            width = 1280;
            height = 720;
            fullScreen = true;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
