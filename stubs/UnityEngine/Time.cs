// Stand-in for UnityEngine.Time (Unity 4): simulated frames of EngineHost.FrameTime.
namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime { get { return EngineHost.FrameTime * timeScale; } }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup;
	}
}
