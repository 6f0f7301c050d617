using UnityEngine;

/// <summary>
/// The game's shared state: the saved player, the price list, the labels' font and the flags kept
/// in PlayerPrefs.
/// </summary>
public static class World
{
	public static Player player;

	/// <summary>
	/// The same list as GameConfData.Instance.m_priceManager.
	/// </summary>
	public static PriceManager priceManager
	{
		get { return GameConfData.Instance.m_priceManager; }
	}

	public static Font GameFont
	{
		get { return Resources.Load<Font>("GameFont"); }
	}

	/// <summary>
	/// A flag never set reads true, except "disable ads", which stays off until a purchase.
	/// </summary>
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key, key == "disable ads" ? 0 : 1) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static EGameWindow GetRandomGame()
	{
		EGameWindow[] games = { EGameWindow.wnd_bonus_game_box, EGameWindow.wnd_bonus_game_card, EGameWindow.wnd_bonus_game };
		return games[Random.Range(0, games.Length)];
	}
}
