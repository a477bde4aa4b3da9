// Stand-in for Easy Save 2's ES2Reader: reads back the typed values of a save file in the order they were written.
using System;
using System.Globalization;
using System.IO;

public class ES2Reader : IDisposable
{
	private string[] lines;
	private int next;

	public static ES2Reader Create(string path)
	{
		ES2Reader reader = new ES2Reader();
		reader.lines = File.ReadAllLines(ES2.FilePath(path));
		return reader;
	}

	public T Read<T>()
	{
		if (next >= lines.Length)
		{
			throw new EndOfStreamException("ES2Reader: no more values to read");
		}
		string line = lines[next++];
		int space = line.IndexOf(' ');
		if (space < 0 || line.Substring(0, space) != typeof(T).Name)
		{
			throw new InvalidDataException("ES2Reader: expected a " + typeof(T).Name + " but found '" + line + "'");
		}
		return (T)Convert.ChangeType(ES2.Unescape(line.Substring(space + 1)), typeof(T), CultureInfo.InvariantCulture);
	}

	public void Dispose()
	{
	}
}
