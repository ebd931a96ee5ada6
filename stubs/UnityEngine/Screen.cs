// Part of the Unity engine stand-in: the phone's screen (Screen, SleepTimeout), 1920x1080.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; }
    }

    public sealed partial class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
