// The start: does the engine player's part and no more. It registers the scenes and prefabs, loads the first
// scene, runs the frame loop and reads one command a line from standard input (see README.md).
using System;
using UnityEngine;

namespace Start
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = SceneNames.menuScene;
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--scene") scene = args[i + 1];
			Launcher.Boot(scene);
			string line;
			while (!Engine.quitRequested && (line = Console.ReadLine()) != null) Commands.Execute(line);
			if (!Engine.quitRequested) Application.Quit();
			return 0;
		}
	}
}
