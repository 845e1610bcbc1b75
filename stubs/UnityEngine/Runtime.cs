// Stand-in for Unity's runtime services: Screen, Time, Input, Application, Resources, Random, Debug, Handheld.
// Members marked "driver" are not Unity API: host/ and the tests use them to play the engine's part.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public static class Input
	{
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Keys.Contains(key); }

		public static float GetAxis(string axisName)
		{
			float v;
			return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		// driver: the key goes down and up within the next frame.
		public static void Press(KeyCode key) { s_Keys.Add(key); }

		// driver: the axis value for the next frame.
		public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

		internal static void Clear()
		{
			s_Keys.Clear();
			s_Axes.Clear();
		}
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		ChineseSimplified,
		ChineseTraditional,
	}

	public static class Application
	{
		// driver: the level asked for by LoadLevel (-1 for none), and whether Quit was called.
		public static int RequestedLevel = -1;
		public static bool QuitRequested;
		// driver: a language that stands in for the system's.
		public static SystemLanguage? SystemLanguageOverride;
		public static int loadedLevel;

		public static void LoadLevel(int index) { RequestedLevel = index; }
		public static void Quit() { QuitRequested = true; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				if (SystemLanguageOverride.HasValue)
					return SystemLanguageOverride.Value;
				return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
			}
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object o;
			return s_Assets.TryGetValue(path, out o) ? o : null;
		}

		// driver: makes an asset loadable by path; a GameObject leaves the level and becomes a prefab.
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject)
				Engine.MakePrefab((GameObject)asset);
			s_Assets[path] = asset;
		}
	}

	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static int seed { set { s_Random = new System.Random(value); } }
		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * (float)s_Random.NextDouble(); }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden,
	}

	// A device's movie player is not rebuilt: there is no screen to play the movie on, so it returns at once.
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return false; }
	}
}
