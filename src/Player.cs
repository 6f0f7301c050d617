/*
 * Holds the player's balances, level, experience, extra-mark counts, bet state and bonus timers as
 * protected fields behind virtual getters and updaters. Changes reach the UI through static
 * events, each raised by a static method that checks for subscribers first, so raising an event
 * with none attached does nothing. Only the level and extra-mark updaters raise their events
 * themselves; the other updaters change the field alone, without calling MoneyChanged,
 * ExperienceChanged or the rest. The KEY_ constants name PlayerPrefs entries, which reset writes
 * by the same literal strings.
 */
using System;
using UnityEngine;

public abstract class Player
{
	public delegate void Event();

	public delegate void EventIntInt(int oldValue, int newValue);

	public delegate void EventFloatFloat(float oldValue, float newValue);

	public delegate void EventInt(int level);

	public delegate void EventExtraMark(EExtraMarkType markType, int count);

	public delegate void EventIntBool(int count, bool start);

	public delegate void EventPurchase(string sku);

	public Player m_player;

	public const int LEVEL_5 = 5;

	public const int LEVEL_10 = 10;

	public const int LEVEL_15 = 15;

	public const int LEVEL_20 = 20;

	/// <summary>
	/// These keys must match the literal strings in reset, which writes the same PlayerPrefs
	/// entries without referring to the constants.
	/// </summary>
	public const string KEY_EXPERIENCE = "EXPERIENCE";

	public const string KEY_CRYSTALS = "CRYSTALS";

	public const string KEY_MONETS = "MONETS";

	public const string KEY_LEVEL = "LEVEL";

	public const string KEY_NUM_BETS = "NUM_BETS";

	public const string KEY_NEXT_BONUS_TIME = "NEXT_BONUS_TIME";

	public const string KEY_NEXT_WHEEL_TIME = "NEXT_WHEEL_TIME";

	public const string KEY_TRIPLE_LEVEL_BONUS_TIME = "TRIPLE_LEVEL_BONUS_TIME";

	public const string KEY_DOUBLE_EARNINGS_TIME = "DOUBLE_EARNINGS_TIME";

	public const string KEY_DOUBLE_BONUSES_TIME = "DOUBLE_BONUSES_TIME";

	public const string KEY_TOTAL_BETS = "TOTAL_BETS";

	public const string KEY_TOTAL_WINS = "TOTAL_WINS";

	public const string KEY_EXTRA_WILD_COUNT = "EXTRA_WILD_COUNT";

	public const string KEY_EXTRA_SCATTER_COUNT = "EXTRA_SCATTER_COUNT";

	public const string KEY_EXTRA_BONUS_COUNT = "EXTRA_BONUS_COUNT";

	public const string KEY_FREE_SPINS_COUNT = "FREE_SPINS_COUNT";

	public const string KEY_LAST_BET = "LAST_BET";

	public const string KEY_PLAY_TIMES = "PLAY_TIMES";

	public const string KEY_BUY_TIMES = "BUY_TIMES";

	public const string KEY_LAST_BET_LINES = "LAST_BET_LINES";

	public const string KEY_FIRST_PAY_TIMER_EXPIRE = "FIRST_PAY_TIMER_EXPIRE";

	public const string KEY_BOOST_COUNTER = "BOOST_COUNTER";

	public const string KEY_WHEEL_PURCHASE_BONUS = "WHEEL_PURCHASE_BONUS";

	public static readonly string AD_EVERY_SPIN = "SpinAmount";

	public static readonly string AD_SPIN_TYPE = "AdType";

	public static readonly string AD_SPIN_FREQ_OTHER = "OtherFreq";

	public static readonly string AD_SPIN_FREQ_APPLOV = "ApplovinFreq";

	public static readonly string AD_SPIN_FREQ_ADMOB = "AdMobFreq";

	/// <summary>
	/// Timer fields hold absolute local times taken from DateTime.Now, and the get_if_ checks
	/// compare them against the current time.
	/// </summary>
	protected DateTime m_next_bonus_time;

	protected DateTime m_next_wheel_time;

	protected DateTime m_triple_level_bonus_expire_time;

	protected DateTime m_double_bonuses_expire_time;

	protected DateTime m_double_earnings_expire_time;

	protected float m_monets;

	protected int m_crystals;

	protected float m_experience;

	protected int m_wild_count;

	protected int m_bonus_count;

	protected int m_boost_counter;

	protected int m_scatter_count;

	protected int m_free_spins_count;

	protected float m_last_bet;

	protected int m_num_bets;

	protected int m_play_times;

	protected int m_buy_times;

	protected int m_wheel_purchase_bonus;

	protected DateTime m_first_purchase_timer;

	protected float m_total_bets;

	protected float m_total_wins;

	/// <summary>
	/// Lines and level start at 1; the other numeric fields start at the default of zero.
	/// </summary>
	protected int m_last_bet_lines = 1;

	protected int m_level = 1;

	/// <summary>
	/// These events are static, so a subscriber stays reachable after its object is gone unless it
	/// unsubscribes.
	/// </summary>
	public static event EventInt onLevelUpdated;

	public static event EventInt onLinesCountUpdated;

	public static event EventIntBool onFreeSpinCountChanged;

	public static event EventExtraMark onExtraMarksCountChanged;

	public static event Event onPlayerStateChanged;

	public static event EventFloatFloat onPlayerExperienceChanged;

	public static event EventFloatFloat onPlayerMoneyChanged;

	public static event EventFloatFloat onPlayerBetChanged;

	public static event EventIntInt onCrystalsCountChanged;

	public static event Event onBoostChanged;

	public static event EventPurchase onPurchase;

	/// <summary>
	/// The null check means an event with no handlers is skipped instead of throwing; every raise
	/// method below follows this pattern.
	/// </summary>
	public static void UpdateLevelEvent(int lvl)
	{
		if (Player.onLevelUpdated != null)
		{
			Player.onLevelUpdated(lvl);
		}
	}

	public static void UpdateLinesCountEvent(int count)
	{
		if (Player.onLinesCountUpdated != null)
		{
			Player.onLinesCountUpdated(count);
		}
	}

	public static void UpdateFreeSpinCountEvent(int count, bool start)
	{
		if (Player.onFreeSpinCountChanged != null)
		{
			Player.onFreeSpinCountChanged(count, start);
		}
	}

	public static void ExtraMarksCountChangedEvent(EExtraMarkType markType, int count)
	{
		if (Player.onExtraMarksCountChanged != null)
		{
			Player.onExtraMarksCountChanged(markType, count);
		}
	}

	public static void PlayerStateChanged()
	{
		if (Player.onPlayerStateChanged != null)
		{
			Player.onPlayerStateChanged();
		}
	}

	public static void CrystalsCountChanged(int oldValue, int newValue)
	{
		if (Player.onCrystalsCountChanged != null)
		{
			Player.onCrystalsCountChanged(oldValue, newValue);
		}
	}

	public static void BoostChanged()
	{
		if (Player.onBoostChanged != null)
		{
			Player.onBoostChanged();
		}
	}

	public static void PurchaseEvent(string sku)
	{
		if (Player.onPurchase != null)
		{
			Player.onPurchase(sku);
		}
	}

	public static void ExperienceChanged(float oldValue, float newValue)
	{
		if (Player.onPlayerExperienceChanged != null)
		{
			Player.onPlayerExperienceChanged(oldValue, newValue);
		}
	}

	public static void MoneyChanged(float oldValue, float newValue)
	{
		if (Player.onPlayerMoneyChanged != null)
		{
			Player.onPlayerMoneyChanged(oldValue, newValue);
		}
	}

	public static void BetChanged(float oldValue, float newValue)
	{
		if (Player.onPlayerBetChanged != null)
		{
			Player.onPlayerBetChanged(oldValue, newValue);
		}
	}

	public virtual void set_last_bet_lines(int lines)
	{
		m_last_bet_lines = lines;
	}

	public virtual int get_last_bet_lines()
	{
		return m_last_bet_lines;
	}

	/// <summary>
	/// The base version reports completion at once, passing null for both sender and arguments.
	/// </summary>
	public virtual void init(EventHandler callback)
	{
		callback(null, null);
	}

	/// <summary>
	/// Writes starting values straight into PlayerPrefs and then saves: 5000 coins, level 1, zero
	/// counters and GameData.min_bet(1) as the last bet. Through reset_next_bonus_time it also
	/// moves the in-memory bonus timer three hours ahead; the other fields are left as they were.
	/// </summary>
	protected void reset()
	{
		PlayerPrefs.SetFloat("EXPERIENCE", 0f);
		PlayerPrefs.SetFloat("MONETS", 5000f);
		PlayerPrefs.SetInt("LEVEL", 1);
		PlayerPrefs.SetInt("NUM_BETS", 0);
		PlayerPrefs.SetInt("EXTRA_WILD_COUNT", 0);
		PlayerPrefs.SetInt("EXTRA_BONUS_COUNT", 0);
		PlayerPrefs.SetInt("EXTRA_SCATTER_COUNT", 0);
		PlayerPrefs.SetInt("EXTRA_WILD_COUNT", 0);
		PlayerPrefs.SetInt("EXTRA_BONUS_COUNT", 0);
		PlayerPrefs.SetInt("EXTRA_SCATTER_COUNT", 0);
		PlayerPrefs.SetInt("FREE_SPINS_COUNT", 0);
		reset_next_bonus_time(qa: false);
		PlayerPrefs.SetFloat("LAST_BET", GameData.min_bet(1));
		PlayerPrefs.SetInt("PLAY_TIMES", 0);
		PlayerPrefs.Save();
	}

	public virtual int get_boost_counter()
	{
		return m_boost_counter;
	}

	public virtual void set_boost_counter(int value)
	{
		m_boost_counter = value;
	}

	public virtual int get_crystals_count()
	{
		return m_crystals;
	}

	/// <summary>
	/// Adds the value to the count, so a negative value spends crystals; no event is raised here.
	/// </summary>
	public virtual void update_crystals_count(int value)
	{
		m_crystals += value;
	}

	public virtual DateTime get_next_bonus_time()
	{
		return m_next_bonus_time;
	}

	public virtual DateTime get_next_wheel_time()
	{
		return m_next_wheel_time;
	}

	/// <summary>
	/// True once the stored time has passed (the booster has expired), e.g. a time ten minutes
	/// from now gives 600 seconds and false. The two checks below work the same way.
	/// </summary>
	public virtual bool get_if_triple_level_bonus_expire()
	{
		return m_triple_level_bonus_expire_time.Subtract(DateTime.Now).TotalSeconds <= 0.0;
	}

	public virtual bool get_if_double_earnings_expire()
	{
		return m_double_earnings_expire_time.Subtract(DateTime.Now).TotalSeconds <= 0.0;
	}

	public virtual bool get_if_double_bonuses_expire()
	{
		return m_double_bonuses_expire_time.Subtract(DateTime.Now).TotalSeconds <= 0.0;
	}

	public virtual DateTime get_next_triple_level_bonus_time()
	{
		return m_triple_level_bonus_expire_time;
	}

	public virtual DateTime get_next_double_earnings_time()
	{
		return m_double_earnings_expire_time;
	}

	public virtual DateTime get_next_double_bonuses_time()
	{
		return m_double_bonuses_expire_time;
	}

	public virtual void reset_triple_level_bonus_time(bool init)
	{
		// With init the time is set to now, so the check above is true at once; otherwise it lies
		// 168 hours, seven days, ahead.
		m_triple_level_bonus_expire_time = ((!init) ? DateTime.Now.AddHours(168.0) : DateTime.Now);
	}

	public virtual void reset_double_bonuses_time(bool init)
	{
		m_double_bonuses_expire_time = ((!init) ? DateTime.Now.AddHours(168.0) : DateTime.Now);
	}

	public virtual void reset_double_earnings_time(bool init)
	{
		// Same rule with a 7-hour span.
		m_double_earnings_expire_time = ((!init) ? DateTime.Now.AddHours(7.0) : DateTime.Now);
	}

	public virtual void reset_next_wheel_time()
	{
		m_next_wheel_time = DateTime.Now.AddHours(GameData.WHEEL_HOURS);
	}

	public virtual void reset_next_bonus_time(bool qa)
	{
		// With qa the bonus time is the current moment; otherwise it is three hours away, and that
		// gap becomes NotificationUtils' reminder delay.
		m_next_bonus_time = ((!qa) ? DateTime.Now.AddHours(GameData.BONUS_HOURS) : DateTime.Now);
	}

	public virtual float update_monets(float value)
	{
		// Adds a signed delta and returns the new balance without raising MoneyChanged.
		m_monets += value;
		return m_monets;
	}

	public virtual void buy(string pack_name)
	{
	}

	public virtual float get_monets()
	{
		return m_monets;
	}

	public virtual void ceil_monets()
	{
		// Rounds fractional coins up, e.g. 1234.25 becomes 1235.
		m_monets = Mathf.Ceil(m_monets);
	}

	public virtual float update_experience(float value)
	{
		m_experience += value;
		return m_experience;
	}

	public virtual float get_experience()
	{
		return m_experience;
	}

	public virtual float get_total_expirience()
	{
		// Sums the within-level experience with GameData.experience_on_level for the current
		// level.
		return m_experience + GameData.experience_on_level(get_level());
	}

	public virtual int update_level()
	{
		// Increments by exactly one and raises onLevelUpdated with the new level; experience is
		// not reset here.
		m_level++;
		UpdateLevelEvent(m_level);
		return m_level;
	}

	public virtual int get_level()
	{
		return m_level;
	}

	public virtual int get_extra_wild_count()
	{
		return m_wild_count;
	}

	internal virtual int update_extra_wild_count(int count)
	{
		// The event carries the new total, e.g. 2 marks updated by -2 sends 0, which the lobby
		// shows in the off font. The bonus and scatter updaters follow the same pattern.
		m_wild_count += count;
		if (Player.onExtraMarksCountChanged != null)
		{
			Player.onExtraMarksCountChanged(EExtraMarkType.wild, m_wild_count);
		}
		return m_wild_count;
	}

	public virtual int get_extra_bonus_count()
	{
		return m_bonus_count;
	}

	internal virtual int update_extra_bonus_count(int count)
	{
		m_bonus_count += count;
		if (Player.onExtraMarksCountChanged != null)
		{
			Player.onExtraMarksCountChanged(EExtraMarkType.bonus, m_bonus_count);
		}
		return m_bonus_count;
	}

	public virtual int get_extra_scatter_count()
	{
		return m_scatter_count;
	}

	internal virtual int update_extra_scatter_count(int count)
	{
		m_scatter_count += count;
		if (Player.onExtraMarksCountChanged != null)
		{
			Player.onExtraMarksCountChanged(EExtraMarkType.scatter, m_scatter_count);
		}
		return m_scatter_count;
	}

	public virtual int get_free_spins_count()
	{
		return m_free_spins_count;
	}

	internal virtual void set_free_spins_count(int count, bool start)
	{
		// Only the count is stored; start has no effect here and no event is raised.
		m_free_spins_count = count;
	}

	public virtual float get_last_bet()
	{
		return m_last_bet;
	}

	public virtual void set_last_bet(float bet)
	{
		m_last_bet = bet;
	}

	public virtual int num_bets()
	{
		return m_num_bets;
	}

	public virtual int update_num_bets(int value)
	{
		m_num_bets += value;
		return m_num_bets;
	}

	public virtual int play_times()
	{
		return m_play_times;
	}

	public virtual int buy_times()
	{
		return m_buy_times;
	}

	public virtual int update_play_times()
	{
		// Pre-increment, so the returned value already includes this play, e.g. 4 becomes 5 and 5
		// is returned.
		return ++m_play_times;
	}

	internal virtual float get_bonus_coins()
	{
		// The amount comes from GameData rather than a stored field; NotificationUtils puts it
		// into the reminder text.
		return GameData.museum_bonus();
	}

	internal virtual int get_wheel_purchase_bonus()
	{
		return m_wheel_purchase_bonus;
	}

	internal virtual void set_wheel_purchase_bonus(int value)
	{
		m_wheel_purchase_bonus = value;
	}

	internal virtual DateTime get_first_pay_timer()
	{
		return m_first_purchase_timer;
	}

	internal virtual void reset_first_pay_timer()
	{
		// Sets the timer 2160 minutes, 36 hours, before now.
		m_first_purchase_timer = DateTime.Now.AddMinutes(-2160.0);
	}

	internal virtual float get_total_bets()
	{
		return m_total_bets;
	}

	internal virtual void update_total_bets(float value)
	{
		m_total_bets += value;
	}

	internal virtual float get_total_wins()
	{
		return m_total_wins;
	}

	internal virtual void update_total_wins(float value)
	{
		// Both totals accumulate whatever is passed, with no event or bound.
		m_total_wins += value;
	}
}
