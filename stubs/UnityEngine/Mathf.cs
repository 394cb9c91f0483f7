// Stand-in for Unity's Mathf and Random: float maths, a smooth noise of our own, and a seeded random source.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = (b - a) % 360f;
            if (delta < 0)
            {
                delta += 360f;
            }
            if (delta > 180f)
            {
                delta -= 360f;
            }
            return a + delta * Clamp01(t);
        }

        // Value noise: hashed corner values in 0..1, blended with a smoothstep, so the result stays in 0..1.
        public static float PerlinNoise(float x, float y)
        {
            double fx = Math.Floor(x), fy = Math.Floor(y);
            int ix = (int)fx, iy = (int)fy;
            float tx = Smooth((float)(x - fx)), ty = Smooth((float)(y - fy));
            float top = Lerp(Corner(ix, iy), Corner(ix + 1, iy), tx);
            float bottom = Lerp(Corner(ix, iy + 1), Corner(ix + 1, iy + 1), tx);
            return Lerp(top, bottom, ty);
        }

        static float Smooth(float t) => t * t * (3 - 2 * t);

        static float Corner(int x, int y)
        {
            uint h = (uint)(x * 374761393 + y * 668265263);
            h = (h ^ (h >> 13)) * 1274126177;
            h ^= h >> 16;
            return (h & 0xFFFFFF) / (float)0xFFFFFF;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run repeats the same sequence, unlike Unity's seed that differs
        /// per run.
        /// </summary>
        internal static System.Random source = new System.Random(1);

        public static float value => (float)source.NextDouble();

        public static int Range(int min, int max) => max > min ? source.Next(min, max) : min;

        /// <summary>
        /// Never returns max, unlike Unity's float Range, which includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)source.NextDouble();
    }
}
