// The start: loads scene 0 and plays the game on the engine stand-in, one typed command a line.
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main()
		{
			Commands.Start();
			string line;
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (!Commands.Run(line, Console.Out))
				{
					break;
				}
			}
			return 0;
		}
	}
}
