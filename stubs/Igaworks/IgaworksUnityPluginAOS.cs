// Stand-in for Igaworks LiveOps on Android: client pushes and popups are recorded, not shown.
using System.Collections.Generic;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static class LiveOps
        {
            public static readonly Dictionary<int, string> ClientPushes = new Dictionary<int, string>();

            public static void setNormalClientPushEvent(long second, string message, int eventId, bool alwaysIsShown)
            {
                // The delay and alwaysIsShown are ignored, whereas the plugin schedules the
                // notification after that delay.
                ClientPushes[eventId] = message;
            }

            public static readonly List<string> ShownPopups = new List<string>();

            public static void cancelClientPushEvent(int eventId)
            {
                ClientPushes.Remove(eventId);
            }

            public static void showPopUp(string spaceKey)
            {
                ShownPopups.Add(spaceKey);
            }
        }
    }
}
