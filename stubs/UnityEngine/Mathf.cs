// Part of the Unity engine stand-in: float maths helpers (Mathf).
using System;

namespace UnityEngine
{
    public static partial class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)Math.PI / 180f;
        public const float Rad2Deg = 180f / (float)Math.PI;

        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => a < b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
    }
}
