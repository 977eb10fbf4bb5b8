// Stand-in for Unity's engine: random numbers (int max exclusive, float max inclusive).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * random.Next(0, (1 << 24) + 1) / (1 << 24);
        }
    }
}
