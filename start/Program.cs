// The start: does the engine host's part, opens the first scene and reads the player's typed commands.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int width = 1080;
		int height = 1920;
		foreach (string arg in args) {
			string[] size = arg.Split('x');
			if (size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h)) {
				width = w;
				height = h;
			}
		}
		PlayerPrefs.path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? PlayerPrefs.path;
		Scenes.Launch(width, height);

		string line;
		while (!EngineLoop.quit && (line = Console.ReadLine()) != null) {
			Commands.Run(line);
		}
		if (!EngineLoop.quit) {
			Application.Quit();
		}
	}
}
