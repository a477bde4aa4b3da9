// Stand-in for UnityEngine.Debug and Gizmos (Unity 4): log lines go to EngineHost.Log; drawing does nothing.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write("Error: " + (message == null ? "Null" : message.ToString())); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(string line)
		{
			if (EngineHost.Log != null)
				EngineHost.Log(line);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
