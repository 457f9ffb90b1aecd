// Stand-in for UnityEngine.Time (Unity is not on this machine); the host advances it every frame.
namespace UnityEngine
{
    public static class Time
    {
        static double s_Time, s_Unscaled;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)s_Time;
        public static float unscaledTime => (float)s_Unscaled;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_Unscaled += dt;
            s_Time += deltaTime;
        }
    }
}
