// Stand-in for the Unity engine (UnityEngine): Random, only the members this game calls.
namespace UnityEngine
{
    /// <summary>Random numbers from one shared System.Random.</summary>
    public static class Random
    {
        private static readonly System.Random Source = new System.Random();

        /// <summary>A whole number from min up to, but not including, max; min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            lock (Source)
            {
                return max > min ? Source.Next(min, max) : min;
            }
        }

        /// <summary>A number from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            double fraction;
            lock (Source)
            {
                // Next() is in [0, int.MaxValue - 1], so the fraction reaches both 0 and 1.
                fraction = Source.Next() / (double) (int.MaxValue - 1);
            }
            return (float) (min + (max - min) * fraction);
        }
    }
}
