/*
 * Fills one row of the coin purchase list from a Price and a pack key, showing base coins, bonus
 * percent, total and cost. Init or Init_WP8 must run first, because AnimateBonus, the tween
 * callback and on_select_purchase all read the stored price or pack key. Init_WP8 differs by
 * preferring a store-formatted price string for the cost. Best-value and most-popular flags add
 * badge sprites taken from the background sprite's atlas.
 */
using UnityEngine;

public class BuyWindowLine : MonoBehaviour
{	
	public UILabel labelCoins;
	public UILabel labelPercent;
	public UILabel labelTotal;
	public UILabel labelCost;
	
	public UISprite spriteBg;
	
	private string pack_name;
	private Price price;
	
	private int coins;
	
	public void Init(Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;
		
		labelCoins.text = to_triade_string(price.count);
		labelPercent.text = price.GetPercentText(false);
		// The total comes from GetTotal(false) and is shown after an equals sign and padding
		// spaces.
		labelTotal.text = "=     " + to_triade_string(price.GetTotal(false));
		
		labelCost.text = GameConfData.Instance.m_priceManager.sufix + price.cost;
		
		if (price.isBestValue)
		{
			SetBestValue();
		}

		if (price.isMostPopular)
		{
			SetMostPopular();
		}
	}
	
	public void AnimateBonus()
	{
		coins = price.count;
		
		int fromPercent = price.GetPercent(false);
		int toPercent = price.GetPercent(true);

		// Over one second the tween steps an integer from GetPercent(false) to GetPercent(true)
		// and calls the method named below for each value.
		TweenValueInt tweenInt = TweenValueInt.Begin(gameObject, 1, fromPercent, toPercent);
		tweenInt.eventReceiver = gameObject;
		tweenInt.target = transform;
		tweenInt.functionName = "UpdateCoinsAndBonusPercentLabel";
	}

	private void UpdateCoinsAndBonusPercentLabel(int value)
	{
		// Total is count plus value percent of count, truncated: 2000 coins at value 10 shows
		// 2,200.
		labelTotal.text = ("=      " + to_triade_string(price.count+(int)(price.count/100.0f*value)));
		labelPercent.text = ("+" + value.ToString() + "%" );
	}
	
	public void Init_WP8(Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;
		
		labelCoins.text = to_triade_string(price.count);
		labelPercent.text = price.GetPercentText(false);
		labelTotal.text = "=       " + to_triade_string(price.GetTotal(false));

		labelCost.text = GameConfData.Instance.m_priceManager.sufix + price.cost;
		
		// A store-formatted string for this pack key, when present, replaces the suffix-plus-cost
		// text.
		if (OpenIABSlots.formatted_prices.ContainsKey(pack_name))
		{
			labelCost.text = OpenIABSlots.formatted_prices[pack_name];
		}
		
		if (price.isBestValue)
		{
			SetBestValue();
		}

		if (price.isMostPopular)
		{
			SetMostPopular();
		}
	}
	
	public void SetMostPopular()
	{
		// Each call adds a new sprite child from spriteBg's atlas, sized to the sprite's native
		// pixels.
		UISprite MostPopular = NGUITools.AddWidget<UISprite>(gameObject, int.MaxValue);
		MostPopular.transform.localPosition = new Vector3(-448,  0, 0);
		MostPopular.depth = 5;
		MostPopular.atlas = spriteBg.atlas;
		MostPopular.spriteName = "most popular";
		MostPopular.type = UIBasicSprite.Type.Simple;
		MostPopular.MakePixelPerfect();
	}
	
	public void SetBestValue()
	{
		// Placement and depth match the most-popular badge; only the sprite name differs.
		UISprite BestValue = NGUITools.AddWidget<UISprite>(gameObject, int.MaxValue);
		BestValue.transform.localPosition = new Vector3(-448,  0, 0);
		BestValue.depth = 5;
		BestValue.atlas = spriteBg.atlas;
		BestValue.spriteName = "best value";
		BestValue.type = UIBasicSprite.Type.Simple;
		BestValue.MakePixelPerfect();
	}

	private string to_triade_string(int coins)
	{
		// Pads to at least six characters with culture thousands grouping: 500 gives "   500", and
		// 25000 gives "25,000" in an English culture.
		return string.Format("{0,6:N0}",coins);
	}
	
	public void on_select_purchase(UIToggle toggle)
	{
		// Stores the selection in static fields shared through Window_BuyCoins.
		Window_BuyCoins.pack_name = pack_name;
		Window_BuyCoins.selectToggle = toggle;
	}
}
