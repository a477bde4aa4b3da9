// Stand-in for UnityEngine.Application, AsyncOperation, Resources, ScriptableObject, Screen and Resolution (Unity 4).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Unity reports whether it runs in the editor; this stub always answers false.
		/// </summary>
		public static bool isEditor { get { return false; } }

		// A licence check: this player never has the Pro licence, so the blocking load path runs.
		public static bool HasProLicense() { return false; }

		/// <summary>
		/// Always Android here, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The stand-ins reach no network.
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "space-shooter");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		public static int loadedLevel { get { return EngineHost.loadedLevel; } }
		public static string loadedLevelName { get { return EngineHost.loadedLevel >= 0 ? EngineHost.sceneNames[EngineHost.loadedLevel] : ""; } }
		public static bool isLoadingLevel { get { return EngineHost.pendingLevel >= 0; } }

		// Loads take effect at the end of the frame.
		public static void LoadLevel(int index) { EngineHost.RequestLoad(index); }
		public static void LoadLevel(string name) { EngineHost.RequestLoad(EngineHost.sceneNames.IndexOf(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return EngineHost.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(EngineHost.sceneNames.IndexOf(name)); }

		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool done;

		internal AsyncOperation() { }

		public bool isDone { get { return done; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// The asset registered under path if it is of the type, else its GameObject's component of that type.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!EngineHost.resources.TryGetValue(path, out asset) || !asset)
				return null;
			if (systemTypeInstance.IsInstanceOfType(asset))
				return asset;
			GameObject go = asset as GameObject;
			return go != null ? go.GetComponent(systemTypeInstance) : null;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T instance = (T)Activator.CreateInstance(typeof(T), true);
			EngineHost.AddAsset(instance);
			return instance;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640, where Unity gives the real window or device size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static Resolution currentResolution { get { return new Resolution { width = 960, height = 640 }; } }
	}
}
