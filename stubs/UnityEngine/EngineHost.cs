// Host API for the engine stand-in (not Unity API): frame loop, scenes, resources, input feed.
using System;
namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;
		public static Action<string> Log = Console.WriteLine;
	}
}
