/*
 * Panel that shows the player's extra scatter, wild and bonus counts and records which pack is
 * picked for purchase. Each on_select_ handler writes a product id and the pressed toggle into the
 * static fields of Window_BuyCoins, where on_button_buy reads them. The counts refresh on Start
 * and whenever Player.onExtraMarksCountChanged fires, and OnDestroy unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DTO;
using TObjectWindow = System.String;

public class Window_ExtraShop : MonoBehaviour
{


    [SerializeField]
    private UILabel[] m_Prices;

    private Dictionary<string, UILabel> m_ProductLabel = new Dictionary<string, UILabel>();
    public UILabel labelScatterCount;
    public UILabel labelWildCount;
    public UILabel labelBonusCount;

    /// <summary>
    /// Maps a product id to an index in m_Prices, checking in this order: "scatter" gives 2, "wild"
    /// gives 1, a "bonus" id without "bonus_x" gives 0, and anything else gives -1. So "bonus_x2"
    /// gets -1, and an id containing both scatter and wild gets 2.
    /// </summary>
    private int GetIndexByProduct(string product)
    {
        if (product.Contains("scatter"))
        {
            return 2;
        }

        if (product.Contains("wild"))
        {
            return 1;
        }

        if (product.Contains("bonus") && !product.Contains("bonus_x"))
        {
            return 0;
        }

        return -1;
    }

    private IEnumerator InitPrices()
    {
        yield return 0;
    }



    /// <summary>
    /// Copies each formatted price whose id maps to a label into that label and skips ids mapped to
    /// -1; m_Prices needs at least three labels.
    /// </summary>
    private void OnUpdatePrices(object sender, System.EventArgs e)
    {
        foreach (var item in OpenIABSlots.formatted_prices)
        {
            int index = GetIndexByProduct(item.Key);
            if (index != -1)
            {
                m_Prices[index].text = item.Value;
            }
        }
    }

    void Start()
    {
        Player.onExtraMarksCountChanged += UpdateLabels;
        // The arguments are ignored, because the labels always read the current counts from
        // World.player.
        UpdateLabels(EExtraMarkType.mark, 0);
    }

    void UpdateLabels(EExtraMarkType markType, int count)
    {
        labelScatterCount.text = World.player.get_extra_scatter_count().ToString();
        labelWildCount.text = World.player.get_extra_wild_count().ToString();
        labelBonusCount.text = World.player.get_extra_bonus_count().ToString();
    }


    public void on_select_wild(UIToggle toggle)
    {
        // Both fields stay set until Window_BuyCoins clears them on show or on a tab change.
        Window_BuyCoins.pack_name = "wild";
        Window_BuyCoins.selectToggle = toggle;
    }


    public void on_select_bonus(UIToggle toggle)
    {
        Window_BuyCoins.pack_name = "bonus";
        Window_BuyCoins.selectToggle = toggle;
    }

    public void on_select_scatter(UIToggle toggle)
    {
        Window_BuyCoins.pack_name = "scatter";
        Window_BuyCoins.selectToggle = toggle;
    }

    public void on_select_triple_level_bonus(UIToggle toggle)
    {
        Window_BuyCoins.pack_name = "triple_level_bonus";
        Window_BuyCoins.selectToggle = toggle;
    }

    public void on_select_double_earnings(UIToggle toggle)
    {
        Window_BuyCoins.pack_name = "double_earnings";
        Window_BuyCoins.selectToggle = toggle;
    }

    public void on_select_double_bonuses(UIToggle toggle)
    {
        Window_BuyCoins.pack_name = "double_bonuses";
        Window_BuyCoins.selectToggle = toggle;
    }

    private void OnDestroy()
    {
        Player.onExtraMarksCountChanged -= UpdateLabels;
    }
}
