// Stand-in for UnityEngine.Random (Unity engine): Range(int, int) with the max excluded, Range(float, float) with
// both ends included.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_random = new System.Random();

        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (s_random)
            {
                return s_random.Next(min, max);
            }
        }

        public static float Range(float min, float max)
        {
            lock (s_random)
            {
                return min + (float)s_random.NextDouble() * (max - min);
            }
        }
    }
}
