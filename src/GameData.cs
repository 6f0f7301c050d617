/*
 * Static formulas for slot progression by player level: line and bet limits, bet stepping,
 * experience and rewards. Bets are min_bet times a step from m_bet_steps, and the top step gives
 * level/4 * 20 = 5 * level, which equals max_bet. So next_bet and previous_bet cycle through one
 * ladder and wrap at its ends.
 */
using UnityEngine;

public class GameData
{
	public const int BONUS_HOURS = 3;
	public const int WHEEL_HOURS = 24;
	public const int TRIPLE_LEVEL_BOUNUS_HOURS = 24 * 7;
	public const int DOUBLE_BONUSES_HOURS = 24 * 7;
	public const int DOUBLE_EARNINGS_HOURS = 7;
	public const int FIRST_PAY_TIMER_MINUTES = 36 * 60;
	
	/// <summary>
	/// Neither next_bet nor previous_bet ever returns step 0.
	/// </summary>
	private static int[] m_bet_steps	= new int[7] {0, 1, 2, 4, 8, 16, 20};
	private static int[] m_max_lines	= new int[] {0, 9, 12, 15, 18};
	
	public static int max_lines(int level)
	{
		// Levels 0 to 4 read the table and level 5 and up get 20 lines; a negative level falls
		// outside the table.
		int ret = 20;
		if (level < 5)
			ret = m_max_lines[level];

		return ret;	
	}
	
	public static float max_bet(int level)
	{
		return 5 * level;
	}
	
	public static float levelup_bonus(int level)
	{
		return max_lines(level) * max_bet(level);
	}
	
	public static float min_bet(int level)
	{
		// Level 3 gives 0.75, so its bet ladder is 0.75, 1.5, 3, 6, 12, 15.
		return level / 4.0f; 
	}
	
	public static float revard_for_levelup(int level)
	{
		return 250.0f * level;
	}
	
	public static float experience_for_levelup(int level)
	{
		// Level 3 needs 10 * 3 * 15 * 15 = 6750.
		return 10 * level * max_bet(level) * max_lines(level);
	}
	
	public static float experience_on_level(int level)
	{
		float ret = 0;
		// Sums the level-up cost of every level below the given one: level 3 gives 450 + 2400 =
		// 2850.
		for (int i = 1; i < level; i++)
			ret += 10 * i * max_bet(i) * max_lines(i);
		
		return ret;
	}
	
	public static int num_of_bets_for_levelup(int level)
	{
		// For levels above 0 this reduces to 10 * level, because the experience formula already
		// contains max_bet * max_lines; level 3 gives 30.
		return Mathf.RoundToInt(experience_for_levelup(level) / (max_bet(level) * (max_lines(level))));
	}
	
	public static float bet_by_num_and_levelup(int num, int level)
	{
		// Indexes above 6 clamp to the top step; negative indexes are not clamped.
		if (num > 6)
			num = 6;
		
		return min_bet(level) * m_bet_steps[num];
	}

    public static int[] ach_levels = new int[] {6000,10000, 16000, 25000, 47000, 64000, 88000, 100000, 150000, 200000, 250000, 300000, 500000, 700000, 900000, 
                                                     1000000, 1250000, 1500000, 1750000, 2000000, 2250000, 2500000, 2750000, 3000000, 3250000, 3500000, 3750000, 4000000, 
	                                                4250000, 4500000, 4750000, 5000000, 5250000, 5500000, 5750000, 6000000, 6250000, 6500000, 6750000, 7000000, 7250000, 
	                                                7500000, 7750000,  8000000, 8250000, 8500000, 8750000, 9000000, 9250000, 9500000, 9750000, 10000000, 11250000, 11500000, 
	                                                 11750000,  12000000, 12250000, 12500000, 12750000, 13000000,2000000000,2000000000,2000000000 };

	public static float next_bet(float bet, int level) 
	{
		int step = Mathf.RoundToInt(bet / min_bet(level));
		// A bet that is not on the ladder gives index -1.
		int index = System.Array.IndexOf(m_bet_steps, step);
		// From the top step, or at or above max_bet, the index resets to 0 so the next bet wraps
		// to min_bet: at level 4, 20 goes to 1 and 4 goes to 8.
		if (index == m_bet_steps.Length - 1 || bet >= max_bet(level))
			index = 0;
		
		// An off-ladder bet below max_bet jumps to max_bet: at level 4, bet 3 returns 20.
		if (index == -1)
			return max_bet(level);
		
		return min_bet(level) * m_bet_steps[index + 1];
	}
	
	public static float previous_bet(float bet, int level) 
	{
		int step = Mathf.RoundToInt(bet / min_bet(level));
		int index = System.Array.IndexOf(m_bet_steps, step);
		// An off-ladder bet, or one at or below min_bet, wraps to max_bet: at level 4, bet 1
		// returns 20, while bet 8 steps down to 4.
		if (index == -1 || bet <= min_bet(level))
			index = 0;
		
		if (index == 0)
			return max_bet(level);
		
		return min_bet(level) * m_bet_steps[index - 1];
	}
	
	public static int museum_bonus()
	{
		int value = 500;
		
		int level = World.player.get_level();
		
		// Later checks overwrite earlier ones, so the last threshold the level reaches decides the
		// value; below LEVEL_5 it stays 500.
		if (level >= Player.LEVEL_5) value = 1000;
		if (level >= Player.LEVEL_10) value = 2000;
		if (level >= Player.LEVEL_15) value = 3000;
		if (level >= Player.LEVEL_20) value = 5000;
		
		return value;
	}
}
