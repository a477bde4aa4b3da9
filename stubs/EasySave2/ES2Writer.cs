// Stand-in for Easy Save 2's ES2Writer: collects typed values and writes them to the save file on Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class ES2Writer : IDisposable
{
	private string filePath;
	private List<string> lines = new List<string>();

	public static ES2Writer Create(string path)
	{
		ES2Writer writer = new ES2Writer();
		writer.filePath = ES2.FilePath(path);
		return writer;
	}

	public void Write<T>(T data)
	{
		lines.Add(typeof(T).Name + " " + ES2.Escape(Convert.ToString(data, CultureInfo.InvariantCulture)));
	}

	// Writes every value written so far, replacing the file. The flag changes nothing here.
	public void Save(bool b)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(filePath));
		File.WriteAllLines(filePath, lines);
	}

	public void Dispose()
	{
	}
}
