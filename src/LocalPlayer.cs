/*
 * Extends Player so its state survives restarts. init reads every field from PlayerPrefs and then
 * hands over to the base init. Each overridden setter lets the base change the field first, then
 * writes the new value and calls PlayerPrefs.Save at once. Where an event is raised, it follows
 * the save, using an old value read before the base call. buy looks up the SKU in
 * World.priceManager and routes it to one of these setters.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved player: every field is read from PlayerPrefs under Player's KEY_ names (times as
/// DateTime.ToBinary strings), and those the game changes are saved when they change; the
/// changes the base leaves silent raise their events here with the old and the new value.
/// </summary>
public class LocalPlayer : Player
{
	/// <summary>
	/// Loads the saved player; a first start takes reset's values.
	/// </summary>
	public override void init(EventHandler callback)
	{
		// A missing coin key marks a first start. reset runs first, and every field is still read
		// back from PlayerPrefs afterwards.
		if (!PlayerPrefs.HasKey(KEY_MONETS))
		{
			reset();
		}
		m_monets = PlayerPrefs.GetFloat(KEY_MONETS);
		m_crystals = PlayerPrefs.GetInt(KEY_CRYSTALS);
		m_experience = PlayerPrefs.GetFloat(KEY_EXPERIENCE);
		// Level and bet lines default to 1 when unsaved, and the other numbers default to 0.
		m_level = PlayerPrefs.GetInt(KEY_LEVEL, 1);
		m_num_bets = PlayerPrefs.GetInt(KEY_NUM_BETS);
		m_wild_count = PlayerPrefs.GetInt(KEY_EXTRA_WILD_COUNT);
		m_scatter_count = PlayerPrefs.GetInt(KEY_EXTRA_SCATTER_COUNT);
		m_bonus_count = PlayerPrefs.GetInt(KEY_EXTRA_BONUS_COUNT);
		m_free_spins_count = PlayerPrefs.GetInt(KEY_FREE_SPINS_COUNT);
		m_boost_counter = PlayerPrefs.GetInt(KEY_BOOST_COUNTER);
		m_last_bet = PlayerPrefs.GetFloat(KEY_LAST_BET);
		m_last_bet_lines = PlayerPrefs.GetInt(KEY_LAST_BET_LINES, 1);
		m_play_times = PlayerPrefs.GetInt(KEY_PLAY_TIMES);
		m_buy_times = PlayerPrefs.GetInt(KEY_BUY_TIMES);
		m_wheel_purchase_bonus = PlayerPrefs.GetInt(KEY_WHEEL_PURCHASE_BONUS);
		m_total_bets = PlayerPrefs.GetFloat(KEY_TOTAL_BETS);
		m_total_wins = PlayerPrefs.GetFloat(KEY_TOTAL_WINS);
		m_next_bonus_time = GetTime(KEY_NEXT_BONUS_TIME);
		m_next_wheel_time = GetTime(KEY_NEXT_WHEEL_TIME);
		m_triple_level_bonus_expire_time = GetTime(KEY_TRIPLE_LEVEL_BONUS_TIME);
		m_double_bonuses_expire_time = GetTime(KEY_DOUBLE_BONUSES_TIME);
		m_double_earnings_expire_time = GetTime(KEY_DOUBLE_EARNINGS_TIME);
		m_first_purchase_timer = GetTime(KEY_FIRST_PAY_TIMER_EXPIRE);
		// The base init runs only after all fields are loaded, and it receives the callback.
		base.init(callback);
	}

	private static DateTime GetTime(string key)
	{
		// A missing key reads as "0", which FromBinary turns into tick zero, the same as
		// DateTime.MinValue. A non-numeric string makes long.Parse throw.
		return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key, "0")));
	}

	/// <summary>
	/// Every Keep overload writes and then saves immediately, so each change to the player costs
	/// one PlayerPrefs.Save.
	/// </summary>
	private static void Keep(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	private static void Keep(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	private static void Keep(string key, DateTime value)
	{
		// The value is stored as the ToBinary long in text, the form GetTime parses back.
		PlayerPrefs.SetString(key, value.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Credits what the price list sells under the SKU, then raises PurchaseEvent.
	/// </summary>
	public override void buy(string pack_name)
	{
		Price price;
		// An SKU missing from the price list credits nothing, is not counted as a purchase and
		// raises no event.
		if (!World.priceManager.price.TryGetValue(pack_name, out price))
		{
			return;
		}
		switch (pack_name)
		{
		// The three timed boosts reset their expire times with init false. Wild, scatter and bonus
		// add price.count, and any other SKU credits gems or coins by price type.
		case "triple_level_bonus":
			reset_triple_level_bonus_time(false);
			break;
		case "double_earnings":
			reset_double_earnings_time(false);
			break;
		case "double_bonuses":
			reset_double_bonuses_time(false);
			break;
		case "wild":
			update_extra_wild_count(price.count);
			break;
		case "scatter":
			update_extra_scatter_count(price.count);
			break;
		case "bonus":
			update_extra_bonus_count(price.count);
			break;
		default:
			if (price.type == Price.EPriceType.gems)
			{
				update_crystals_count(price.GetTotal(true));
			}
			else
			{
				update_monets(price.GetTotal(true));
			}
			break;
		}
		// The buy counter is raised and saved before PurchaseEvent fires, so handlers already see
		// the new count.
		Keep(KEY_BUY_TIMES, ++m_buy_times);
		PurchaseEvent(pack_name);
	}

	public override void set_last_bet_lines(int lines)
	{
		base.set_last_bet_lines(lines);
		Keep(KEY_LAST_BET_LINES, m_last_bet_lines);
		UpdateLinesCountEvent(m_last_bet_lines);
	}

	public override void set_boost_counter(int value)
	{
		base.set_boost_counter(value);
		Keep(KEY_BOOST_COUNTER, m_boost_counter);
		BoostChanged();
	}

	public override void update_crystals_count(int value)
	{
		// The old count is read before the base call, so the event gets both the old and the new
		// value.
		int old = m_crystals;
		base.update_crystals_count(value);
		Keep(KEY_CRYSTALS, m_crystals);
		CrystalsCountChanged(old, m_crystals);
	}

	public override void reset_triple_level_bonus_time(bool init)
	{
		base.reset_triple_level_bonus_time(init);
		Keep(KEY_TRIPLE_LEVEL_BONUS_TIME, m_triple_level_bonus_expire_time);
	}

	public override void reset_double_bonuses_time(bool init)
	{
		base.reset_double_bonuses_time(init);
		Keep(KEY_DOUBLE_BONUSES_TIME, m_double_bonuses_expire_time);
	}

	public override void reset_double_earnings_time(bool init)
	{
		base.reset_double_earnings_time(init);
		Keep(KEY_DOUBLE_EARNINGS_TIME, m_double_earnings_expire_time);
	}

	public override void reset_next_wheel_time()
	{
		base.reset_next_wheel_time();
		Keep(KEY_NEXT_WHEEL_TIME, m_next_wheel_time);
	}

	public override void reset_next_bonus_time(bool qa)
	{
		base.reset_next_bonus_time(qa);
		Keep(KEY_NEXT_BONUS_TIME, m_next_bonus_time);
	}

	public override float update_monets(float value)
	{
		float old = m_monets;
		base.update_monets(value);
		Keep(KEY_MONETS, m_monets);
		MoneyChanged(old, m_monets);
		return m_monets;
	}

	public override void ceil_monets()
	{
		float old = m_monets;
		base.ceil_monets();
		Keep(KEY_MONETS, m_monets);
		MoneyChanged(old, m_monets);
	}

	public override float update_experience(float value)
	{
		float old = m_experience;
		base.update_experience(value);
		Keep(KEY_EXPERIENCE, m_experience);
		ExperienceChanged(old, m_experience);
		return m_experience;
	}

	public override int update_level()
	{
		// Level changes are saved but raise no event here.
		base.update_level();
		Keep(KEY_LEVEL, m_level);
		return m_level;
	}

	internal override int update_extra_wild_count(int count)
	{
		base.update_extra_wild_count(count);
		Keep(KEY_EXTRA_WILD_COUNT, m_wild_count);
		return m_wild_count;
	}

	internal override int update_extra_bonus_count(int count)
	{
		base.update_extra_bonus_count(count);
		Keep(KEY_EXTRA_BONUS_COUNT, m_bonus_count);
		return m_bonus_count;
	}

	internal override int update_extra_scatter_count(int count)
	{
		base.update_extra_scatter_count(count);
		Keep(KEY_EXTRA_SCATTER_COUNT, m_scatter_count);
		return m_scatter_count;
	}

	internal override void set_free_spins_count(int count, bool start)
	{
		base.set_free_spins_count(count, start);
		Keep(KEY_FREE_SPINS_COUNT, m_free_spins_count);
		// The free spins event also passes on the start flag given to the setter.
		UpdateFreeSpinCountEvent(m_free_spins_count, start);
	}

	public override void set_last_bet(float bet)
	{
		float old = m_last_bet;
		base.set_last_bet(bet);
		Keep(KEY_LAST_BET, m_last_bet);
		BetChanged(old, m_last_bet);
	}

	public override int update_num_bets(int value)
	{
		base.update_num_bets(value);
		Keep(KEY_NUM_BETS, m_num_bets);
		return m_num_bets;
	}

	internal override void update_total_bets(float value)
	{
		base.update_total_bets(value);
		Keep(KEY_TOTAL_BETS, m_total_bets);
	}

	internal override void update_total_wins(float value)
	{
		base.update_total_wins(value);
		Keep(KEY_TOTAL_WINS, m_total_wins);
	}
}
