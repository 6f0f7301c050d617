/*
 * Builds and refreshes the crystal price list inside a grid and plays the wheel purchase bonus
 * reveal. Start detaches and hides the template row, subscribes InitCosts to Player.onPurchase and
 * builds the list once. After that each purchase rebuilds the list, and OnDestroy removes the
 * subscription. When the player has a wheel bonus, OnWindowShow pops in the bonus badge, and the
 * end of that tween makes every row run its own bonus animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyGemsWindowManager : MonoBehaviour
{
	public UIGrid gridCosts;
	public Transform blankLine;
	public UILabel labelBonusType;
	public UILabel labelBonusPercent;
	public Transform wheelBonus;
	
	[SerializeField]
	private BuyGemsWindowLine[] lines;
	
	private void Start()
	{
		// Moving the template out of the grid keeps it out of the layout and out of the grid
		// scans, which include inactive children and destroy what they find.
		blankLine.transform.parent = transform;
		blankLine.gameObject.SetActive(false);
		
		Player.onPurchase += InitCosts;
		InitCosts(string.Empty);
	}
	
	private void OnWindowShow()
	{
		// With a bonus of zero or less, neither the badge nor the row animations play.
		if (World.player.get_wheel_purchase_bonus() > 0)
		{
			// Turning the badge off and on again restarts it before the scale tween runs.
			wheelBonus.gameObject.SetActive(false);
			wheelBonus.gameObject.SetActive(true);
			labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus().ToString() + "%";
			TweenScale tweenScale = TweenScale.Begin(wheelBonus.gameObject, 0.2f, Vector3.one);
			tweenScale.method = UITweener.Method.EaseIn;
			tweenScale.eventReceiver = gameObject;
			// The tween calls this method by name when it ends, so the rows animate only after the
			// badge has appeared.
			tweenScale.callWhenFinished = "OnShowWheelBonusFinished";
			
			SoundManager.PlayFX("cash");
		}
	}
	
	private void OnShowWheelBonusFinished()
	{
		BuyGemsWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
		for(int i = 0; i < lines.Length; i++)
		{
			BuyGemsWindowLine line = lines[i].GetComponent<BuyGemsWindowLine>();
			line.AnimateBonus();
		}
	}
	
	/// <summary>
	/// The sku argument is ignored; every call rebuilds all rows from the current gem prices.
	/// </summary>
	private void InitCosts(string sku)
	{
		BuyGemsWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
		for(int i = 0; i < lines.Length; i++)
		{
			// Destroy only takes effect at the end of the frame, so old rows are deactivated at
			// once to hide them alongside the new ones.
			lines[i].gameObject.SetActive(false);
			Destroy(lines[i].gameObject);
		}

		Dictionary<string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType(Price.EPriceType.gems);
		
		int countBars = 0;
		foreach(KeyValuePair<string, Price> pair in prices)
		{
			GameObject newLine = Instantiate(blankLine.gameObject);
			newLine.SetActive(true);
			newLine.transform.parent = gridCosts.transform;
			newLine.transform.localScale = Vector3.one;
			newLine.transform.localPosition = Vector3.zero;
			// Names count down from price_20 in dictionary order: the first row is price_20 and
			// the twelfth is price_09.
			newLine.name = "price_" + (20 - countBars).ToString().PadLeft(2, '0');
			
			BuyGemsWindowLine line = newLine.GetComponent<BuyGemsWindowLine>();
			line.Init(pair.Value, pair.Key);
			
			countBars++;
		}
		
		// Asks the grid to lay out the new rows on its next update.
		gridCosts.repositionNow = true;
	}
	
	private void InitCosts_WP8()
	{
		// Unlike InitCosts, this clears the rows held in the serialized lines array instead of
		// scanning the grid.
		Debug.Log("======================== lines.Length " + lines.Length + " " + OpenIABSlots.formatted_prices.Count);
		
		for(int i = 0; i < lines.Length; i++)
		{
			lines[i].gameObject.SetActive(false);
			Destroy(lines[i].gameObject);
		}

		Dictionary<string, Price> prices = GameConfData.Instance.m_priceManager.GetPriceByType(Price.EPriceType.gems);
		
		int countBars = 0;
		foreach(KeyValuePair<string, Price> pair in prices)
		{
			GameObject newLine = Instantiate(blankLine.gameObject);
			newLine.SetActive(true);
			newLine.transform.parent = gridCosts.transform;
			newLine.transform.localScale = Vector3.one;
			newLine.transform.localPosition = Vector3.zero;
			newLine.name = "price_" + (20 - countBars).ToString().PadLeft(2, '0');
			
			BuyGemsWindowLine line = newLine.GetComponent<BuyGemsWindowLine>();
			line.Init_WP8(pair.Value, pair.Key);
			
			countBars++;
		}
		
		gridCosts.repositionNow = true;
	}

	private void OnDestroy()
	{
		// Without this the static event would keep calling InitCosts on a destroyed manager.
		Player.onPurchase	-= InitCosts;
	}
}
