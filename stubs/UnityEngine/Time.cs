// Stand-in for UnityEngine.Time (Unity 4): simulated frames of EngineHost.FrameTime seconds.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realNow;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return EngineHost.FrameTime * timeScale; } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realNow; } }
	}
}
