// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Time on a fixed step.
// Every frame lasts EngineHost.FrameSeconds of game time (scaled by timeScale); one FixedUpdate a frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float timeValue, unscaledValue, deltaValue;
		internal static int frames;
		static float scale = 1f;

		public static float time { get { return timeValue; } }
		public static float unscaledTime { get { return unscaledValue; } }
		public static float deltaTime { get { return deltaValue; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameSeconds; } }
		public static float timeScale { get { return scale; } set { scale = value; } }

		internal static void Reset()
		{
			timeValue = unscaledValue = deltaValue = 0f;
			frames = 0;
			scale = 1f;
		}
	}
}
