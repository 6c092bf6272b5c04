// Stand-in for the engine's Random, only the members this project calls.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		/// <summary>A float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

		/// <summary>An int in [min, max), max excluded; min when max is not above it.</summary>
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}
}
