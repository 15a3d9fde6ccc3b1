// Stand-in for the Unity engine: Time, Screen, PlayerPrefs, Application, Debug and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }

		internal static void Reset()
		{
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			deltaTime = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 here; Unity reports the real screen size.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	// Kept in one text file, a "key<TAB>kind<TAB>value" line each; read at first use, written by Save.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path)) {
							string[] f = line.Split('\t');
							if (f.Length < 3) {
								continue;
							}
							if (f[1] == "int") {
								values[f[0]] = int.Parse(f[2], CultureInfo.InvariantCulture);
							} else if (f[1] == "float") {
								values[f[0]] = float.Parse(f[2], CultureInfo.InvariantCulture);
							} else {
								values[f[0]] = f[2];
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var pair in Values) {
				string kind = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				lines.Add(pair.Key + "\t" + kind + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}

		// Read the file again at next use.
		internal static void Reset() { values = null; }
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static bool runInBackground;
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}
		/// <summary>
		/// Only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		public static void Quit()
		{
			foreach (GameObject go in EngineLoop.Live()) {
				EngineLoop.Send(go, "OnApplicationQuit", null);
			}
			EngineLoop.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Every asset is a blank one named by its path.
	public static class Resources
	{
		/// <summary>
		/// Unity gives null for a path with no asset; here every path gives an asset.
		/// </summary>
		public static Object Load(string path, Type type) { return Blank(type, path); }
		public static T Load<T>(string path) where T : Object { return (T)Blank(typeof(T), path); }
		static Object Blank(Type type, string path)
		{
			if (type == typeof(Object)) {
				type = typeof(Texture);
			}
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = path;
			return o;
		}
		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }

	public enum SendMessageOptions { DontRequireReceiver }
}
