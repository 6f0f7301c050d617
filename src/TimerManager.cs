/*
 * Watches the player's next bonus time and raises OnTimerExpire(ETimer.bonus) in the first frame
 * after it has passed. Each bonus time is reported once: a time reset to a later one is reported
 * again when that one passes.
 */
using System;
using UnityEngine;

public class TimerManager : MonoBehaviour
{
	public delegate void EventTimer(ETimer timer);

	public static event EventTimer OnTimerExpire;

	private DateTime reported_bonus_time;

	void Update()
	{
		if (World.player == null)
		{
			return;
		}
		DateTime bonus_time = World.player.get_next_bonus_time();
		if (bonus_time <= DateTime.Now && bonus_time != reported_bonus_time)
		{
			reported_bonus_time = bonus_time;
			if (OnTimerExpire != null)
			{
				OnTimerExpire(ETimer.bonus);
			}
		}
	}
}
