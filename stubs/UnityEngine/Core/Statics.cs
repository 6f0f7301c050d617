// Stand-in for Unity's engine core: Time, Random, Application, Debug and Input (the clock and keys are driven by Engine).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.now;

		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		/// <summary>Advances by each frame's length, not by the wall clock.</summary>
		public static float realtimeSinceStartup => (float)Engine.real;

		public static int frameCount { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) => random = new System.Random(seed);

		/// <summary>In [0, 1], both ends included.</summary>
		public static float value => random.Next(0x1000001) / (float)0x1000000;

		/// <summary>In [min, max), or min when max is not above it.</summary>
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

		/// <summary>In [min, max], both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;
	}

	public static class Application
	{
		public static bool isPlaying => true;

		/// <summary>Engine.DataFolder, created when missing.</summary>
		public static string persistentDataPath => Directory.CreateDirectory(Engine.DataFolder).FullName;

		/// <summary>The asset bundles beside the build: Engine.ResourcesFolder/Bundles.</summary>
		public static string streamingAssetsPath => Path.Combine(Engine.ResourcesFolder, "Bundles");

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			Engine.OpenedUrls.Add(url);
		}

		/// <summary>Sets Engine.QuitRequested, sends OnApplicationQuit to the enabled scene behaviours and saves PlayerPrefs.</summary>
		public static void Quit()
		{
			if (Engine.QuitRequested)
				return;
			Engine.QuitRequested = true;
			foreach (Behaviour b in Engine.behaviours.ToArray())
				if (b.live)
					Engine.Invoke(b, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");

		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));

		public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
	}

	public static class Input
	{
		internal static HashSet<KeyCode> up = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

		/// <summary>True during the frame after Engine.ReleaseKey(key).</summary>
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
	}

	public enum KeyCode
	{
		None,
		Escape
	}
}
