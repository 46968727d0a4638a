// Stand-in for Unity's Time (engine not available here): every value comes from the frame loop
// (EngineHost.FrameStep per frame, scaled by timeScale), never from the wall clock.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double s_time;
		internal static double s_unscaledTime;
		internal static float s_deltaTime = 1f / 30f;
		internal static float s_unscaledDeltaTime = 1f / 30f;
		internal static float s_timeScale = 1f;

		internal static void ResetClock()
		{
			s_time = 0.0;
			s_unscaledTime = 0.0;
			s_timeScale = 1f;
			s_unscaledDeltaTime = EngineHost.FrameStep;
			s_deltaTime = EngineHost.FrameStep;
		}

		/// <summary>Called at the start of every frame.</summary>
		internal static void Advance()
		{
			s_unscaledDeltaTime = EngineHost.FrameStep;
			s_deltaTime = EngineHost.FrameStep * s_timeScale;
			s_unscaledTime += s_unscaledDeltaTime;
			s_time += s_deltaTime;
		}

		public static float deltaTime => s_deltaTime;
		public static float unscaledDeltaTime => s_unscaledDeltaTime;
		public static float time => (float)s_time;
		public static float realtimeSinceStartup => (float)s_unscaledTime;

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}
	}
}
