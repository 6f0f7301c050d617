/*
 * Shows and edits the number of bet lines as "current/max". The maximum comes from
 * GameData.max_lines for the player's level, and the current value is stored on the player. The
 * buttons change the stored value and refresh the label, and level-ups refresh it too.
 */
using UnityEngine;
using TMPro;

public class LinesCountManager : MonoBehaviour
{
	public UILabel labelLinesCount;

	/// Instance

	public static LinesCountManager instance;
	/// <summary>
	/// Level seen at the last refresh. Start sets it to the player's level, so only a level rise
	/// shows the maximum.
	/// </summary>
	private int player_level = 1;

	#region unity methods

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		player_level = World.player.get_level ();
		SetLinesCountContent ();
		Player.onLevelUpdated += OnLevelUp;
	}

	#endregion

	#region events

	void OnLevelUp (int level)
	{
		SetLinesCountContent ();
	}

	#endregion

	#region private methods
	private void SetLinesCountContent ()
	{
		var maxCount = GameData.max_lines (World.player.get_level ());
		var lastBetLines = World.player.get_last_bet_lines ();
		if (labelLinesCount != null) {
            // After a level rise the label shows the maximum as the current value, although the
            // stored bet lines are not changed here. Otherwise, with a stored 7 and a maximum of
            // 20, it reads "7/20".
            labelLinesCount.text = (player_level < World.player.get_level() ? maxCount : lastBetLines) + "/" + maxCount.ToString();
		}
		player_level = World.player.get_level ();
	}

	#endregion

	#region button callbacks

	public void on_button_lines ()
	{
		// change lines count
		var linesCount = World.player.get_last_bet_lines ();
		// Plus wraps around: with a maximum of 20, 20 becomes 1.
		linesCount++;

		// if lines count is greater then max value, we set 1
		if (linesCount > GameData.max_lines (World.player.get_level ()))
			linesCount = 1;

		// update state
		World.player.set_last_bet_lines (linesCount);
		SetLinesCountContent ();
	}

	public void on_button_lines_minus ()
	{
		// change lines count
		var linesCount = World.player.get_last_bet_lines ();
		// Minus wraps the other way: 1 becomes the level's maximum.
		linesCount--;

		// if lines count is less then 1, we set max value
		if (linesCount < 1)
			linesCount = GameData.max_lines (World.player.get_level ());

		// update state
		World.player.set_last_bet_lines (linesCount);
		SetLinesCountContent ();
	}

	public void on_button_lines_max ()
	{
		var linesCount = GameData.max_lines (World.player.get_level ());
		World.player.set_last_bet_lines (linesCount);
		SetLinesCountContent ();
	}

	public void on_button_lines_min ()
	{
		// set 1 always
		var linesCount = 1;
		World.player.set_last_bet_lines (linesCount);
		SetLinesCountContent ();
	}

	#endregion

	void OnDestroy ()
	{
		Player.onLevelUpdated -= OnLevelUp;
	}
}
