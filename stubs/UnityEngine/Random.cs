// Stand-in for the engine: Random, the game's random numbers.
namespace UnityEngine
{
    /// <summary>
    /// Random numbers from one shared generator.
    /// </summary>
    public static class Random
    {
        internal static System.Random generator = new System.Random();

        /// <summary>A number from 0 to 1 inclusive.</summary>
        public static float value { get { return (float)(generator.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

        /// <summary>An int from min included to max excluded (min when max is not above it).</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }
}
