/*
 * Shows the time left to the player's next bonus in labelTimer as hh:mm:ss, refreshed every frame
 * between Play and Stop; past the bonus time it shows 00:00:00.
 */
using System;
using UnityEngine;

public class TimerView : MonoBehaviour
{
	public UILabel labelTimer;

	private bool playing = false;

	public void Play()
	{
		playing = true;
		ShowTime();
	}

	public void Stop()
	{
		playing = false;
	}

	void Update()
	{
		if (playing)
		{
			ShowTime();
		}
	}

	private void ShowTime()
	{
		TimeSpan left = World.player.get_next_bonus_time() - DateTime.Now;
		if (left < TimeSpan.Zero)
		{
			left = TimeSpan.Zero;
		}
		labelTimer.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}
}
