// Stand-in for Unity's Random, backed by System.Random: int Range excludes max, float Range and value include it.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// Makes the following draws repeatable.
		public static void InitState(int seed) { rng = new System.Random(seed); }

		// A number in 0..1, both ends included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
