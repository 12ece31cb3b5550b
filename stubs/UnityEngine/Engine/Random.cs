// Stand-in for Unity's Random: a seeded generator, so runs repeat (seed 0 at start and after PlayerLoop.Reset).
namespace UnityEngine
{
	public static class Random
	{
		static int seedValue;
		static System.Random rng = new System.Random(0);

		public static int seed
		{
			get { return seedValue; }
			set
			{
				seedValue = value;
				rng = new System.Random(value);
			}
		}

		/// <summary>
		/// This never returns 1, since NextDouble stays below it; Unity's value can be 1.
		/// </summary>
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int RandomRange(int min, int max) => Range(min, max);
		public static float RandomRange(float min, float max) => Range(min, max);

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do
				{
					v = new Vector2(value * 2f - 1f, value * 2f - 1f);
				}
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
