// Stand-in for the Unity engine: scenes, loaded through the builders that the start registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene active = new Scene { name = "" };
		static string pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void AddBuilder(string sceneName, Action build) { builders[sceneName] = build; }

		public static Scene GetActiveScene() { return active; }

		// Takes effect at the start of the next frame, as in the engine.
		public static void LoadScene(string sceneName) { pending = sceneName; }

		internal static void LoadPending()
		{
			if (pending == null) {
				return;
			}
			string sceneName = pending;
			pending = null;
			EngineLoop.Unload();
			active = new Scene { name = sceneName };
			Console.WriteLine("[scene] " + sceneName);
			EngineLoop.Build(builders[sceneName]);
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}

		internal static void Reset()
		{
			builders.Clear();
			sceneLoaded = null;
			pending = null;
			active = new Scene { name = "" };
		}
	}
}
