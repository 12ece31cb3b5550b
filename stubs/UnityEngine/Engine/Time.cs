// Stand-in for Unity's Time: a simulated clock advanced by PlayerLoop, a fixed step per frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;
		internal static double realValue;

		public static float time => (float)timeValue;
		/// <summary>
		/// This advances only by the unscaled steps given to Advance, not by wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)realValue;
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static int renderedFrameCount => frameCount;

		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			timeValue += deltaTime;
			realValue += step;
			frameCount++;
		}

		internal static void Reset()
		{
			timeValue = 0;
			realValue = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
