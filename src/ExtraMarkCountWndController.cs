/*
 * Shows the player's counts of extra scatter, wild and bonus marks and can write store prices into
 * three price labels. Start subscribes UpdateLabels to Player.onExtraMarksCountChanged and fills
 * the counts once; OnDestroy unsubscribes. OnUpdatePrices maps each formatted store price to a
 * label slot by its product key.
 */
using System.Collections;
using UnityEngine;
using System.Reflection;
using System;
using System.Collections.Generic;

[Obfuscation(Exclude = true)]
public class ExtraMarkCountWndController : MonoBehaviour
{
	public UILabel labelScatterCount;
	public UILabel labelWildCount;
	public UILabel labelBonusCount;
	
	public event EventHandler m_OnUpdatePrices;
	[SerializeField]
	UILabel[] m_Prices;

	Dictionary<string, UILabel> m_ProductLabel = new Dictionary<string, UILabel>();

	/// <summary>
	/// Checks run in order, so a key containing both scatter and wild maps to 2; keys containing
	/// bonus_x, or none of the words, give -1.
	/// </summary>
	int GetIndexByProduct(string product)
	{
		if (product.Contains("scatter"))
			return 2;
		if (product.Contains("wild"))
			return 1;
		if (product.Contains("bonus") && !product.Contains("bonus_x"))
		return 0;
		return -1;
	}
	
	private IEnumerator InitPrices()
	{
		yield return 0;
	}

	void OnUpdatePrices(object sender, EventArgs e)
	{
		foreach (KeyValuePair<string, string> param in OpenIABSlots.formatted_prices)
		{
			int index = GetIndexByProduct(param.Key);
			// Keys without a slot are skipped; indexes 0 to 2 must exist in m_Prices.
			if (index != -1)
				m_Prices[index].text = param.Value;
		}
	}
	
	private void Awake()
	{
	}
	
	private void Start()
	{
		Player.onExtraMarksCountChanged += UpdateLabels;
		// The arguments are placeholders: UpdateLabels ignores them and reads all three counts
		// from World.player.
		UpdateLabels(EExtraMarkType.mark, 0);
	}
	
	private void UpdateLabels(EExtraMarkType markType, int count)
	{
		labelScatterCount.text = World.player.get_extra_scatter_count().ToString();
		labelWildCount.text = World.player.get_extra_wild_count().ToString();
		labelBonusCount.text = World.player.get_extra_bonus_count().ToString();
	}
	
	private void OnDestroy()
	{
		Player.onExtraMarksCountChanged	-= UpdateLabels;
	}
}
