/// <summary>
/// One product of the price list: count coins, crystals or items for cost, plus a bonus percent.
/// </summary>
public class Price
{
	public enum EPriceType
	{
		coins,
		gems,
		extra
	}

	internal readonly EPriceType type;
	public readonly int count;
	public readonly string cost;
	public readonly string name;
	public readonly bool isBestValue;
	public readonly bool isMostPopular;
	private readonly int percent;

	internal Price(EPriceType type, int count, string cost, string name, int percent, bool isBestValue = false, bool isMostPopular = false)
	{
		this.type = type;
		this.count = count;
		this.cost = cost;
		this.name = name;
		this.percent = percent;
		this.isBestValue = isBestValue;
		this.isMostPopular = isMostPopular;
	}

	/// <summary>
	/// The pack's bonus percent; with_bonus adds the player's wheel purchase bonus.
	/// </summary>
	public int GetPercent(bool with_bonus)
	{
		return percent + (with_bonus ? World.player.get_wheel_purchase_bonus() : 0);
	}

	public string GetPercentText(bool with_bonus)
	{
		int value = GetPercent(with_bonus);
		return value > 0 ? "+" + value + "%" : string.Empty;
	}

	public string GetPercentTextGems(bool with_bonus)
	{
		int value = GetPercent(with_bonus);
		return value > 0 ? value + "% OFF" : string.Empty;
	}

	/// <summary>
	/// The count with its bonus percent added, e.g. 10000 at 20% gives 12000.
	/// </summary>
	public int GetTotal(bool with_bonus)
	{
		return count + (int)(count / 100.0f * GetPercent(with_bonus));
	}
}
