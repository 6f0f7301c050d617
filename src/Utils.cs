using UnityEngine;

public static class Utils
{
	public static bool debug = false;

	/// <summary>
	/// The asset bundles' folder URL; null means Resources/Bundles beside the game.
	/// </summary>
	public static string BundlesUrl = null;

	public static string GetPath(string name)
	{
		return (BundlesUrl ?? "file://" + Engine.ResourcesFolder + "/Bundles/") + name;
	}
}
