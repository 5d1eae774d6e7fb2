// Stand-in for the Unity engine (UnityEngine): Mathf, float maths helpers kept plain for the game scripts.
using System;

namespace UnityEngine {

    public static class Mathf {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) { return Math.Abs(f); }

        public static float Min(float a, float b) { return a < b ? a : b; }

        public static float Clamp(float value, float min, float max) {
            if (value < min) {
                return min;
            }
            if (value > max) {
                return max;
            }
            return value;
        }

        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        // The shortest signed difference from current to target, in -180..180.
        public static float DeltaAngle(float current, float target) {
            float delta = Repeat(target - current, 360f);
            if (delta > 180f) {
                delta -= 360f;
            }
            return delta;
        }

        // Lerps between angles the short way round (in degrees).
        public static float LerpAngle(float a, float b, float t) {
            return a + DeltaAngle(a, b) * Clamp01(t);
        }

        public static bool Approximately(float a, float b) {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }

        // Loops t into 0..length.
        public static float Repeat(float t, float length) {
            return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
        }
    }
}
