// Part of the Unity engine stand-in: engine time (Time), advanced by EngineDriver one frame at a time.
namespace UnityEngine
{
    public static partial class Time
    {
        // kept in double so that waits of whole seconds end on the expected frame
        internal static double s_time;
        internal static float s_deltaTime;
        internal static int s_frameCount;

        public static float time => (float)s_time;
        public static float deltaTime => s_deltaTime;
        public static int frameCount => s_frameCount;
        // engine time too, so that runs do not depend on the machine's speed
        public static float realtimeSinceStartup => (float)s_time;

        internal static void Reset()
        {
            s_time = 0;
            s_deltaTime = 0f;
            s_frameCount = 0;
        }

        internal static void Advance(float frameTime)
        {
            s_frameCount++;
            s_deltaTime = frameTime;
            s_time += frameTime;
        }
    }
}
