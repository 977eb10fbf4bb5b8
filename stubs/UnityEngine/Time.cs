// Stand-in for Unity's engine: game time, advanced by Host.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double scaledClock;
        internal static double unscaledClock;
        private static float scale = 1;

        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return (float)scaledClock; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledClock; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            // No cap here, unlike Unity, which limits deltaTime to maximumDeltaTime, a third of a
            // second by default.
            deltaTime = dt * scale;
            unscaledClock += dt;
            scaledClock += deltaTime;
        }

        internal static void Clear()
        {
            scaledClock = unscaledClock = 0;
            deltaTime = 0;
            frameCount = 0;
            scale = 1;
        }
    }
}
