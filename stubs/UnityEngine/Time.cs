// Stand-in for UnityEngine.Time (Unity 4): simulated frames of EngineHost.FrameTime seconds.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realNow;
		static float scale = 1f;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return EngineHost.FrameTime * scale; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		public static float realtimeSinceStartup { get { return (float)realNow; } }
	}
}
