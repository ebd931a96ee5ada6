// Part of the Unity engine stand-in: device facts (SystemInfo) with plain fixed answers, and random numbers (Random).
using System;

namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static string deviceModel => "Android Phone";
        public static string operatingSystem => "Android OS 8.0.0 / API-26";
        public static int systemMemorySize => 4096;
        public static string deviceUniqueIdentifier { get; } = Guid.NewGuid().ToString("N");
    }

    public static partial class Random
    {
        static readonly System.Random s_random = new System.Random();

        // min inclusive, max exclusive; with the bounds swapped the value lies in [max, min)
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? s_random.Next(min, max) : s_random.Next(max, min);
        }
        // both bounds inclusive
        public static float Range(float min, float max) => min + (float)s_random.NextDouble() * (max - min);
    }
}
