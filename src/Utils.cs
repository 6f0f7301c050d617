using UnityEngine;

public static class Utils
{
	public static bool debug = false;

	/// <summary>
	/// The asset bundles' folder URL; null means the streaming assets folder.
	/// </summary>
	public static string BundlesUrl = null;

	public static string GetPath(string name)
	{
		return (BundlesUrl ?? "file://" + Application.streamingAssetsPath + "/") + name;
	}
}
