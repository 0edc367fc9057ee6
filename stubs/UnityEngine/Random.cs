// Stand-in for Unity's Random: a seeded pseudo-random source (Range with the int upper bound exclusive, the
// float one inclusive).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }
    }
}
