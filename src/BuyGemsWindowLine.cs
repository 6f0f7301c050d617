/*
 * Fills one row of the crystal purchase list from a Price and a pack key, and can later animate
 * that row's bonus. A manager clones a template row and calls Init, or Init_WP8, which also
 * prefers a store-formatted price string. One of them must run before AnimateBonus, because
 * AnimateBonus reads the price they store. The tween started by AnimateBonus calls
 * UpdateCoinsAndBonusPercentLabel by name for each value. on_select_purchase copies this row's
 * pack key and toggle into static fields of Window_BuyCoins, so the most recently selected row
 * wins.
 */
using UnityEngine;

public class BuyGemsWindowLine : MonoBehaviour
{
	public UILabel labelPercent;
	public UILabel labelTotal;
	public UILabel labelCost;
	public UILabel labelName;
	
	public UISprite spriteCoin;
	public UISprite spriteBg;
	
	public UIButton buttonBuy;
	
	/// <summary>
	/// Both are set by Init or Init_WP8 and stay null until then, so AnimateBonus and
	/// on_select_purchase depend on one of those having run.
	/// </summary>
	private string pack_name;
	private Price price;
	
	private int coins;
	
	public void Init(Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;
		
		labelPercent.text = price.GetPercentTextGems(false);
		labelTotal.text = "+" + to_triade_string(price.GetTotal(false)) + " Crystals";
		
		// Cost text is the price manager's currency suffix followed directly by price.cost, with
		// no separator.
		labelCost.text = GameConfData.Instance.m_priceManager.sufix + price.cost;
		labelName.text = price.name;
		// Only these four pack keys change the icon; any other key keeps the sprite the cloned
		// template already had.
		switch (pack_name)
		{
		case "gems_3":
			spriteCoin.spriteName = "crystal_1";
			break;
		case "gems_10":
			spriteCoin.spriteName = "crystal_2";
			break;
		case "gems_20":
			spriteCoin.spriteName = "crystal_3";
			break;
		case "gems_50":
			spriteCoin.spriteName = "crystal_4";
			break;
		default:
			break;
		}
		
		// Resizes the icon widget to the native size of whichever sprite is now set.
		spriteCoin.MakePixelPerfect();
		
		if (price.isBestValue)
		{
			SetBestValue();
		}

		if (price.isMostPopular)
		{
			SetMostPopular();
		}
	}
	
	public void Init_WP8(Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;
		
		labelPercent.text = price.GetPercentTextGems(false);
		labelTotal.text = "+" + to_triade_string(price.GetTotal(false)) + " Crystals";
		
		labelCost.text = GameConfData.Instance.m_priceManager.sufix + price.cost;
		labelName.text = price.name;
		labelName.text = price.name;
		switch (pack_name)
		{
		case "gems_3":
			spriteCoin.spriteName = "crystal_1";
			break;
		case "gems_10":
			spriteCoin.spriteName = "crystal_2";
			break;
		case "gems_20":
			spriteCoin.spriteName = "crystal_3";
			break;
		case "gems_50":
			spriteCoin.spriteName = "crystal_4";
			break;
		default:
			break;
		}
		
		spriteCoin.MakePixelPerfect();
		
		// A store-formatted price for this pack, when present, replaces the suffix-plus-cost text
		// set above.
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
	
	public void AnimateBonus()
	{
		coins = price.count;
		
		int fromPercent = price.GetPercent(false);
		int toPercent = price.GetPercent(true);

		// Over one second the tween steps an integer from GetPercent(false) to GetPercent(true).
		TweenValueInt tweenInt = TweenValueInt.Begin(gameObject, 1, fromPercent, toPercent);
		tweenInt.eventReceiver = gameObject;
		tweenInt.target = transform;
		// The tween finds its callback by this name string, so renaming
		// UpdateCoinsAndBonusPercentLabel stops the labels from updating.
		tweenInt.functionName = "UpdateCoinsAndBonusPercentLabel";
	}

	private void UpdateCoinsAndBonusPercentLabel(int value)
	{
		// Total is count plus value percent of count, truncated toward zero: count 300 at value 15
		// gives 300 + (int)45.0 = 345.
		labelTotal.text = ("+" + to_triade_string(price.count+(int)(price.count/100.0f*value)) + " Crystals");
		labelPercent.text = (value.ToString() + "% OFF" );
	}

	public void SetMostPopular()
	{
		// Each call creates a new child label, so calling it twice leaves two labels on the row.
		UILabel MostPopular = NGUITools.AddWidget<UILabel>(gameObject, int.MaxValue);
		MostPopular.transform.localPosition = new Vector3(-168,  62, 0);
		MostPopular.transform.Rotate(0,0,15);
		MostPopular.overflowMethod = UILabel.Overflow.ResizeFreely;
		MostPopular.fontSize = 32;
		MostPopular.depth = 10;
		MostPopular.trueTypeFont = labelTotal.trueTypeFont;
		MostPopular.text = "Recommended!";
		MostPopular.applyGradient = true;
		MostPopular.gradientTop = new Color32(74,74,74,255);
		MostPopular.gradientBottom = new Color32(29,29,29,255);
		MostPopular.effectStyle = UILabel.Effect.Outline8;
		MostPopular.effectColor = new Color32(255,219,54,255);
		MostPopular.effectDistance = new Vector2(2,2);
	}

	public void SetBestValue()
	{
		// Uses the same text, position, rotation and style as SetMostPopular, so a price flagged
		// both ways shows two identical labels on one spot.
		UILabel BestValue = NGUITools.AddWidget<UILabel>(gameObject, int.MaxValue);
		BestValue.transform.localPosition = new Vector3(-168,  62, 0);
		BestValue.transform.Rotate(0,0,15);
		BestValue.overflowMethod = UILabel.Overflow.ResizeFreely;
		BestValue.fontSize = 32;
		BestValue.depth = 10;
		BestValue.trueTypeFont = labelTotal.trueTypeFont;
		BestValue.text = "Recommended!";
		BestValue.applyGradient = true;
		BestValue.gradientTop = new Color32(74,74,74,255);
		BestValue.gradientBottom = new Color32(29,29,29,255);
		BestValue.effectStyle = UILabel.Effect.Outline8;
		BestValue.effectColor = new Color32(255,219,54,255);
		BestValue.effectDistance = new Vector2(2,2);
	}

	private string to_triade_string(int coins)
	{
		// Pads to at least four characters and groups thousands with the current culture's
		// separator: 50 gives "  50", and 12000 gives "12,000" under an English culture.
		return string.Format("{0,4:N0}",coins);
	}
	
	public void on_select_purchase(UIToggle toggle)
	{
		// These are static fields, so selecting any row overwrites the selection for everything
		// that reads them.
		Window_BuyCoins.pack_name = pack_name;
		Window_BuyCoins.selectToggle = toggle;
	}
}
