// Stands in for the Unity engine: UnityEngine.Time, advanced by Host.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static int s_frame;

        public static float deltaTime { get; internal set; }

        public static float time => (float)s_time;

        internal static void Reset()
        {
            s_time = 0;
            s_frame = 0;
            deltaTime = 0f;
        }
    }
}
