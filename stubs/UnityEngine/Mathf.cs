// Stand-in for the engine: Mathf, float maths helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float maths as the game calls it.
    /// </summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }

        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static float Cos(float f) { return (float)Math.Cos(f); }

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

        public static float Min(float a, float b) { return a < b ? a : b; }

        public static int Min(int a, int b) { return a < b ? a : b; }

        public static float Max(float a, float b) { return a > b ? a : b; }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        /// <summary>Rounds half to even, as the engine does.</summary>
        public static float Round(float f) { return (float)Math.Round(f); }

        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        /// <summary>Lerp along the shortest way round 360 degrees.</summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360f);
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return a + delta * Clamp01(t);
        }

        /// <summary>
        /// Internal here; Unity's Mathf.Repeat is public.
        /// </summary>
        internal static float Repeat(float t, float length)
        {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
            {
                return target;
            }
            // Math.Sign gives 0 when target equals current, so a negative maxDelta leaves current
            // unchanged, unlike Unity, whose Mathf.Sign gives 1 there and moves by maxDelta.
            return current + Math.Sign(target - current) * maxDelta;
        }
    }
}
