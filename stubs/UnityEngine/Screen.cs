// Stand-in for the engine's Screen: a phone-sized portrait screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static float dpi = 320f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }
}
