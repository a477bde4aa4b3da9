// Stand-in for UnityEngine.PlayerPrefs (Unity 4): typed keys kept in PlayerPrefs.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string file;

		// Drops the cache, so the next access reads the file again (EngineHost.Reset).
		internal static void Reload() { prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static int GetInt(string key) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		public static string GetString(string key) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		// Each line: type letter, key, value; key and value escaped.
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null)
					return prefs;
				prefs = new Dictionary<string, object>();
				file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (!File.Exists(file))
					return prefs;
				foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
				{
					string[] parts = line.Split(' ');
					if (parts.Length != 3)
						continue;
					string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
					if (parts[0] == "i")
						prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
					else if (parts[0] == "f")
						prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
					else
						prefs[key] = value;
				}
				return prefs;
			}
		}

		static void Set(string key, object value)
		{
			// Unlike Unity, which holds changes in memory until Save or quit, every set rewrites
			// the whole file at once.
			Prefs[key] = value;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in prefs)
			{
				string type = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string v = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append(' ').Append(Uri.EscapeDataString(pair.Key)).Append(' ').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, text.ToString(), Encoding.UTF8);
		}
	}
}
