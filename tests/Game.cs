using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' start: a fresh data folder (or a given one), a clean engine and device, and the
/// example's first scene run until the lobby is open.
/// </summary>
public static class Game
{
	static Game()
	{
		// The promo list's fixed host is reached through this machine: no server unless a test starts one.
		Engine.HttpProxy = "http://127.0.0.1:1";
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
		Engine.Reset();
		AndroidDevice.Reset();
		SceneBuilder.Build();
		Engine.Run(1f);
	}

	public static void OpenSlots()
	{
		ScreenManager.load_screen(EScreen.slots);
		Engine.Run(1f);
	}
}
