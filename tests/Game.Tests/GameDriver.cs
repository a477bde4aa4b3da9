// Plays the game as the start does: same scene setups, same typed commands, saves in a folder of its own.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class GameDriver
	{
		public string DataDir { get; }

		// A fresh game with an empty save folder; pass the folder of an earlier game to find its saves.
		public GameDriver(string dataDir = null)
		{
			DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataDir);
		}

		// Starts the game, runs the commands until one quits, and returns what was printed.
		public string Play(params string[] commands)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			StringWriter output = new StringWriter();
			EngineHost.Log = output.WriteLine;
			// The same numbers every run, so that what a test plays is what it checks.
			UnityEngine.Random.seed = 1;
			Commands.Start();
			foreach (string command in commands)
			{
				if (!Commands.Run(command, output))
				{
					break;
				}
			}
			return output.ToString();
		}

		// Goes on with the game that runs now: more commands, and what they printed.
		public static string Run(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string command in commands)
			{
				Commands.Run(command, output);
			}
			return output.ToString();
		}
	}
}
