using System;
using UnityEngine;

/// <summary>
/// Stands in the first scene: loads the saved player, then the resources, then opens the lobby.
/// </summary>
public class GameStart : MonoBehaviour
{
	void Start()
	{
		World.player = new LocalPlayer();
		World.player.init(OnPlayerLoaded);
	}

	void OnPlayerLoaded(object sender, EventArgs e)
	{
		ResourcesManager.OnResourcesLoaded += OnResourcesLoaded;
		ResourcesManager.instance.StartLoad();
	}

	void OnResourcesLoaded()
	{
		ResourcesManager.OnResourcesLoaded -= OnResourcesLoaded;
		ScreenManager.load_screen(EScreen.lobby);
	}
}
