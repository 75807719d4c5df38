// Stand-in for Unity: Time, driven by EngineLoop.Frame (1/60 s of unscaled time per frame).
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameStep = 1f / 60f;
		internal static double clock, fixedClock, unscaledClock, levelLoadClock;
		internal static float frameDelta, unscaledFrameDelta;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDelta; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledFrameDelta; }
		}

		internal static double timeAsDouble
		{
			get { return inFixedStep ? fixedClock : clock; }
		}

		public static float unscaledTime
		{
			get { return (float)unscaledClock; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(timeAsDouble - levelLoadClock); }
		}

		internal static int frameCount { get; set; }

		internal static void Reset()
		{
			clock = fixedClock = unscaledClock = levelLoadClock = 0;
			frameDelta = unscaledFrameDelta = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
