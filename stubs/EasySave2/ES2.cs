// Stand-in for Easy Save 2's ES2 static class (Exists, Delete on a save file under Application.persistentDataPath).
using System.IO;
using UnityEngine;

public static class ES2
{
	public static bool Exists(string path)
	{
		return File.Exists(FilePath(path));
	}

	public static void Delete(string path)
	{
		if (File.Exists(FilePath(path)))
		{
			File.Delete(FilePath(path));
		}
	}

	// The save file's place: the given path taken relative to Application.persistentDataPath.
	internal static string FilePath(string path)
	{
		return Path.Combine(Application.persistentDataPath, path);
	}

	// One value a line, "Type value", with backslash, carriage return and line feed escaped.
	internal static string Escape(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	internal static string Unescape(string s)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length)
			{
				c = s[++i];
				c = c == 'n' ? '\n' : c == 'r' ? '\r' : c;
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}
