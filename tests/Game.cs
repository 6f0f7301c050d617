using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' start: a fresh data folder (or a given one), a clean engine and device, and the
/// example's first scene run until the lobby is open.
/// </summary>
public static class Game
{
	static readonly string Shipped = Engine.ResourcesFolder;

	static Game()
	{
		// The promo list's fixed host is reached through this machine: no server unless a test starts one.
		Engine.HttpProxy = "http://127.0.0.1:1";
	}

	/// <summary>From now until the next start the engine's resources are a copy of the shipped ones in the data folder.</summary>
	public static void CopyResources()
	{
		string copy = Path.Combine(Engine.DataFolder, "Resources");
		foreach (string file in Directory.GetFiles(Shipped, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(Shipped, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		Engine.ResourcesFolder = copy;
	}

	public static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "slots-tests-" + Guid.NewGuid());
	}

	public static void Start()
	{
		Start(NewFolder());
	}

	public static void Start(string folder)
	{
		Engine.DataFolder = folder;
		Engine.ResourcesFolder = Shipped;
		Engine.Reset();
		ForgetResources();
		AndroidDevice.Reset();
		SceneBuilder.Build();
		Engine.Run(1f);
	}

	/// <summary>Forgets ResourcesDownloader's cache, which outlives Engine.Reset, as a new start of the game does.</summary>
	public static void ForgetResources()
	{
		((IDictionary)typeof(ResourcesDownloader).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}

	public static void OpenSlots()
	{
		ScreenManager.load_screen(EScreen.slots);
		Engine.Run(1f);
	}

	public static string Root()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Slots.slnx")))
		{
			dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
		}
		return dir;
	}

	/// <summary>The promo server stand-in on a free port of 127.0.0.1, set as the WWW proxy while it runs.</summary>
	public sealed class PromoServer : IDisposable
	{
		readonly Process process;
		readonly string previous = Engine.HttpProxy;

		public PromoServer(string folder)
		{
			// The test's build configuration (bin/<configuration>/net10.0) is the server's too.
			string configuration = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)));
			string dll = Path.Combine(Root(), "stubs", "PromoServer", "bin", configuration, "net10.0", "PromoServer.dll");
			var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
			start.ArgumentList.Add(dll);
			start.ArgumentList.Add(folder);
			start.ArgumentList.Add("0");
			process = Process.Start(start);
			string line = process.StandardOutput.ReadLine();
			_ = process.StandardOutput.ReadToEndAsync();
			Engine.HttpProxy = line.Substring(line.IndexOf("http://"));
		}

		public void Dispose()
		{
			Engine.HttpProxy = previous;
			process.Kill();
			process.WaitForExit();
			process.Dispose();
		}
	}
}
