using UnityEngine;

public static class Utils
{
	public static bool debug = false;

	/// <summary>
	/// The URL of an asset bundle in the streaming assets folder.
	/// </summary>
	public static string GetPath(string name)
	{
		return "file://" + Application.streamingAssetsPath + "/" + name;
	}
}
