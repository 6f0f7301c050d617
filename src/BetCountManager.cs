/*
 * Shows the per-line bet and the total stake (per-line bet times line count) in two optional
 * labels, and changes the stored bet through button handlers. Each handler first writes to
 * World.player and then calls SetBetContent, which reads the values back, so the labels match what
 * is stored after the last update.
 */
using UnityEngine;

public class BetCountManager : MonoBehaviour
{
	public UILabel labelBet;
	public UILabel labelBetTotal;

	void Start()
	{
		SetBetContent();
		Player.onLevelUpdated += OnLevelUp;
		Player.onLinesCountUpdated += OnLinesCountChanged;
	}

	void OnLevelUp(int level)
	{
		// A level-up resets both the bet and the line count to the maxima for the new level.
		World.player.set_last_bet(GameData.max_bet(level));
		World.player.set_last_bet_lines(GameData.max_lines(level));
		SetBetContent();
	}

	void OnLinesCountChanged(int count)
	{
		SetBetContent();
	}

	private void SetBetContent()
	{
		float bet = World.player.get_last_bet();
		float bet_lines = World.player.get_last_bet_lines();
		float sum = bet * bet_lines;

		if(labelBet != null)
			labelBet.text = string.Format("{0:0.##}", bet);
		if(labelBetTotal != null)
			labelBetTotal.text = string.Format("{0:0.##}", sum);
	}

	public void on_button_bet()
	{
		float nextBet = GameData.next_bet(World.player.get_last_bet(), World.player.get_level());
		World.player.set_last_bet(nextBet);
		SetBetContent();
	}

	public void on_button_bet_minus()
	{
		float previousBet = GameData.previous_bet(World.player.get_last_bet(), World.player.get_level());
		World.player.set_last_bet(previousBet);
		SetBetContent();
	}

	public void on_button_bet_max()
	{
		float maxBet = GameData.max_bet(World.player.get_level());
		World.player.set_last_bet(maxBet);
		SetBetContent();
		LinesCountManager.instance.on_button_lines_max();
	}

	public void on_button_bet_min()
	{
		float minBet = GameData.min_bet(World.player.get_level());
		World.player.set_last_bet(minBet);
		SetBetContent();
	}

	void OnDestroy()
	{
		Player.onLevelUpdated -= OnLevelUp;
		Player.onLinesCountUpdated -= OnLinesCountChanged;
	}
}
