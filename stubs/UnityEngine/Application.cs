// Stand-in for UnityEngine.Application, AsyncOperation, Resources, ScriptableObject, Screen, Resolution (Unity 4).
namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
	}
}
