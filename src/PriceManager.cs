/*
 * Holds the fixed catalogue, keyed by store SKU, of coin packs, crystal packs and single-purchase
 * extras, each a Price with its amount, cost text, name, bonus percent and best-value or
 * most-popular flag. GetPriceByType cuts it down to one Price type for a shop tab.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The price list by SKU: coin packs, crystal packs, extra marks and boosters.
/// </summary>
public class PriceManager
{
	/// <summary>
	/// The cost strings hold only the amount, such as "0.99", and no currency sign.
	/// </summary>
	public string sufix = "$";

	/// <summary>
	/// Keys must be unique, or the initializer throws when PriceManager is built. For example,
	/// pack_3 (120000 coins at 20%) gives GetTotal(false) = 120000 + 24000 = 144000.
	/// </summary>
	public Dictionary<string, Price> price = new Dictionary<string, Price>
	{
		{ "pack_1", new Price(Price.EPriceType.coins, 10000, "0.99", "Pile of Coins", 0) },
		{ "pack_2", new Price(Price.EPriceType.coins, 55000, "4.99", "Stack of Coins", 10) },
		{ "pack_3", new Price(Price.EPriceType.coins, 120000, "9.99", "Bag of Coins", 20, false, true) },
		{ "pack_4", new Price(Price.EPriceType.coins, 260000, "19.99", "Sack of Coins", 30) },
		{ "pack_5", new Price(Price.EPriceType.coins, 700000, "49.99", "Chest of Coins", 40, true) },
		{ "pack_6", new Price(Price.EPriceType.coins, 1500000, "99.99", "Vault of Coins", 50) },
		{ "gems_3", new Price(Price.EPriceType.gems, 3, "0.99", "Handful of Crystals", 0) },
		{ "gems_10", new Price(Price.EPriceType.gems, 10, "2.99", "Pouch of Crystals", 10) },
		{ "gems_20", new Price(Price.EPriceType.gems, 20, "4.99", "Bag of Crystals", 20, false, true) },
		{ "gems_50", new Price(Price.EPriceType.gems, 50, "9.99", "Chest of Crystals", 50, true) },
		{ "wild", new Price(Price.EPriceType.extra, 10, "1.99", "10 Wilds", 0) },
		{ "scatter", new Price(Price.EPriceType.extra, 10, "1.99", "10 Scatters", 0) },
		{ "bonus", new Price(Price.EPriceType.extra, 10, "1.99", "10 Bonuses", 0) },
		{ "triple_level_bonus", new Price(Price.EPriceType.extra, 1, "2.99", "Triple Level Bonus", 0) },
		{ "double_earnings", new Price(Price.EPriceType.extra, 1, "1.99", "Double Earnings", 0) },
		{ "double_bonuses", new Price(Price.EPriceType.extra, 1, "2.99", "Double Bonuses", 0) }
	};

	public Dictionary<string, Price> GetPriceByType(Price.EPriceType type)
	{
		// Builds a new dictionary, so editing it leaves price unchanged; a type with no entries
		// gives an empty one.
		return price.Where(pair => pair.Value.type == type).ToDictionary(pair => pair.Key, pair => pair.Value);
	}
}
