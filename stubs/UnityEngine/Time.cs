// Stand-in for the engine's Time: the clock of the player loop, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            // Advances only with each player-loop step here; Unity's reads the real clock, even
            // mid-frame.
            get { return unscaledTime; }
        }

        internal static void advance(float unscaledSeconds)
        {
            unscaledDeltaTime = unscaledSeconds;
            deltaTime = unscaledSeconds * timeScale;
            unscaledTime += unscaledSeconds;
            time += deltaTime;
            frameCount++;
        }
    }
}
