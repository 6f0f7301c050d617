/*
 * Tabbed shop window that lists coin and gem price lines and sells a selected pack, three timed
 * boosts or a rewarded video. Init raises the depth of the tab named by a string parameter, and
 * goToTab moves that raise to another tab. Start hides the two template lines, subscribes
 * InitCosts to Player.onPurchase, builds both price grids from World.priceManager and sets the
 * boost buttons from the player's expiry checks. The selected pack arrives through the static
 * pack_name and selectToggle, which Window_ExtraShop sets and on_button_buy reads.
 */
using DTO;
using UnityEngine;
using TObjectWindow = System.String;

public class Window_BuyCoins : WindowBase
{
    public UIGrid gridCosts;
    public UIGrid gridCostsGems;
    public Transform blankLine;
    public Transform blankLineGems;

    public UILabel labelBonusType;
    public UILabel labelBonusPercent;
    public Transform wheelBonus;
    /// <summary>
    /// Searched by name in Init; a matching panel becomes currentTab.
    /// </summary>
    public UIPanel[] Tabs;
    /// <summary>
    /// Tab that currently carries the +5 depth raise; goToTab takes the raise back before moving
    /// it.
    /// </summary>
    private UIPanel currentTab = null;
    public UIButton watchForVideoBtn;
    /// <summary>
    /// Static so Window_ExtraShop can store the toggle of the chosen pack; goToTab switches it off.
    /// </summary>
    public static UIToggle selectToggle;
    


    public UIButton tripleLevelBtn;
    public UIButton doubleEarningsBtn;
    public UIButton doubleBonusesBtn;
    

    /// <summary>
    /// Serialized lines cleared by InitCosts_WP8; InitCosts finds its lines by searching the grid
    /// instead.
    /// </summary>
    [SerializeField]
    private BuyWindowLine[] lines;
    [SerializeField]
    private BuyGemsWindowLine[] linesGems;

    /// <summary>
    /// Static product id for on_button_buy, where empty means nothing is selected; cleared by
    /// OnWindowShow and goToTab, set by Window_ExtraShop.
    /// </summary>
    public static string pack_name = string.Empty;

    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_add_found;
    }

    internal override bool CanShowBanner() {
        return true;
    }

    internal override float get_shadow_alfa() {
        return 0.39f;
    }

    /// <summary>
    /// Repeats the button setup from Start: either enables the button, its collider and the label
    /// tween, or disables the button, stops the tween and fixes the label scale.
    /// </summary>
    public void EnableWatchForVideo()
    {
        if (AdsManager.Instance.IsWatchForVideo)
        {
            watchForVideoBtn.isEnabled = true;
            (watchForVideoBtn.GetComponent<BoxCollider>()).enabled = true;
            watchForVideoBtn.SetState(UIButtonColor.State.Normal, true);
            // The label is expected to be the button's second child (index 1).
            Transform label = watchForVideoBtn.transform.GetChild(1);
            (label.GetComponent<TweenScale>()).enabled = true;
        }
        else
        {
            watchForVideoBtn.isEnabled = false;
            Transform label = watchForVideoBtn.transform.GetChild(1);
            (label.GetComponent<TweenScale>()).enabled = false;
            // With its tween stopped the label would keep whatever scale it had mid-animation, so
            // it is set to a fixed 0.75.
            label.localScale = new Vector3(0.75f, 0.75f, 1.0f);
        }
    }

    public override void Init(object init_params) {
        base.Init(init_params);
        // Only a string tab name selects a tab; null or other types leave currentTab unset, so the
        // first goToTab raises without lowering anything.
        if(!(init_params is TObjectWindow)) { return; }
        TObjectWindow tab_name = (TObjectWindow)init_params;
        foreach (var item in Tabs)
        {
            // Every panel with a matching name gets +5 depth; with no match nothing is raised.
            if (item.name == tab_name)
            {
                currentTab = item;
                currentTab.depth += 5;
            }
        }
    }

    void Start() {
        // InitCosts destroys every line under the grids, including inactive ones, so the templates
        // are moved under the window before being hidden.
        blankLine.transform.parent = this.transform;
        blankLine.gameObject.SetActive(false);
        blankLineGems.transform.parent = this.transform;
        blankLineGems.gameObject.SetActive(false);
        if (AdsManager.Instance.IsWatchForVideo)
        {
            watchForVideoBtn.isEnabled = true;
            (watchForVideoBtn.GetComponent<BoxCollider>()).enabled = true;
            watchForVideoBtn.SetState(UIButtonColor.State.Normal, true);
            Transform label = watchForVideoBtn.transform.GetChild(1);
            (label.GetComponent<TweenScale>()).enabled = true;
        }
        else
        {
            watchForVideoBtn.isEnabled = false;
            Transform label = watchForVideoBtn.transform.GetChild(1);
            (label.GetComponent<TweenScale>()).enabled = false;
            label.localScale = new Vector3(0.75f, 0.75f, 1.0f);
        }

        // Rebuilds both grids after every purchase; the sku argument is ignored. Player.onPurchase
        // is static, so this must be paired with the removal in OnDestroy.
        Player.onPurchase += InitCosts;
        // An empty sku builds the initial lists.
        InitCosts(string.Empty);

        // Each boost button is clickable only when the player's check for that boost returns true;
        // otherwise its collider is off and it shows the Disabled state.
        if (World.player.get_if_triple_level_bonus_expire())
        {
            tripleLevelBtn.GetComponent<BoxCollider>().enabled = true;
            tripleLevelBtn.SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            tripleLevelBtn.GetComponent<BoxCollider>().enabled = false;
            tripleLevelBtn.SetState(UIButtonColor.State.Disabled, true);
        }

        if (World.player.get_if_double_bonuses_expire())
        {
            doubleBonusesBtn.GetComponent<BoxCollider>().enabled = true;
            doubleBonusesBtn.SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            doubleBonusesBtn.GetComponent<BoxCollider>().enabled = false;
            doubleBonusesBtn.SetState(UIButtonColor.State.Disabled, false);
        }

        if (World.player.get_if_double_earnings_expire())
        {
            doubleEarningsBtn.GetComponent<BoxCollider>().enabled = true;
            doubleEarningsBtn.SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            doubleEarningsBtn.GetComponent<BoxCollider>().enabled = false;
            doubleEarningsBtn.SetState(UIButtonColor.State.Disabled, false);
        }
    
    }

    

    /// <summary>
    /// Starts the rewarded video and closes the window at once, without waiting for the video's
    /// result.
    /// </summary>
    public void playRewardedVideo()
    {
       AdsManager.ShowRewardedVideo();
       hide();
    }

    public void tripleLevel()
    {
        // These boost buttons buy directly by product id and do not go through pack_name.
        OpenIABSlots.purchaseProduct("triple_level_bonus");
    }

    public void doubleEarnings()
    {
        OpenIABSlots.purchaseProduct("double_earnings");
    }

    public void doubleBonuses()
    {
        OpenIABSlots.purchaseProduct("double_bonuses");
    }
    

    /// <summary>
    /// Switching tabs clears the selection: it unchecks the stored toggle and empties pack_name, so
    /// on_button_buy does nothing until a new pack is picked.
    /// </summary>
    public void goToTab(UIPanel tab)
    {
        if (selectToggle != null)
        {
            selectToggle.Set(false, false);
        }
        pack_name = string.Empty;
        if (currentTab != null)
            currentTab.depth -= 5;
        currentTab = tab;
        currentTab.depth += 5;
    }

    /// <summary>
    /// Recursively turns off every collider under tab except those on objects tagged "Tab";
    /// enableAllColliders walks the same tree and turns them back on.
    /// </summary>
    private void disableAllColliders(Transform tab)
    {
        foreach (Transform item in tab)
        {
            if (item.GetComponent<Collider>() && item.tag != "Tab")
            {
                item.GetComponent<Collider>().enabled = false;
            }
            if (item.childCount > 0)
            {
                disableAllColliders(item);
            }
        }
    }

    private void enableAllColliders(Transform tab)
    {
        foreach (Transform item in tab)
        {
            if (item.GetComponent<Collider>() && item.tag != "Tab")
            {
                item.GetComponent<Collider>().enabled = true;
            }
            if (item.childCount > 0)
            {
                enableAllColliders(item);
            }
        }
    }

    /// <summary>
    /// After the base banner logic, plays the wheel bonus reveal when the player's purchase bonus
    /// is above 0, then clears the pack selection.
    /// </summary>
    public override void OnWindowShow() {
        base.OnWindowShow();

        if(World.player.get_wheel_purchase_bonus() > 0) {
            // Toggles the object off and on before a 0.2 s ease-in scale to full size.
            wheelBonus.gameObject.SetActive(false);
            wheelBonus.gameObject.SetActive(true);
            // A bonus of 15 is shown as "+15%".
            labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus().ToString() + "%";
            TweenScale tween = TweenScale.Begin(wheelBonus.gameObject, 0.2f, Vector3.one);
            tween.method = UITweener.Method.EaseIn;
            tween.eventReceiver = this.gameObject;
            // When the tween ends, OnShowWheelBonusFinished is called by name.
            tween.callWhenFinished = "OnShowWheelBonusFinished";
            SoundManager.PlayFX("cash");
        }
        pack_name = string.Empty;
    }

    void OnShowWheelBonusFinished() {
        // Inactive lines are included; only the coin lines in gridCosts animate, not the gem grid.
        BuyWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyWindowLine>(true);
        for (int i = 0; i < lines.Length; ++i) {
            lines[i].GetComponent<BuyWindowLine>().AnimateBonus();
        }
    }
    

    /// <summary>
    /// Rebuilds both grids from scratch: destroys every existing line, then clones a template for
    /// each price entry and passes the entry's value and key to the line's Init.
    /// </summary>
    void InitCosts(string sku) {

            BuyWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyWindowLine>(true);
            for (int i = 0; i < lines.Length; ++i)
            {
                // Destroy takes effect only at the end of the frame, so the line is deactivated
                // first to hide it at once.
                lines[i].gameObject.SetActive(false);
                Destroy(lines[i].gameObject);
            }
            var prices = World.priceManager.GetPriceByType(Price.EPriceType.coins);
            int j = 0;
            foreach (var item in prices)
            {
                // New lines are parented to the grid with unit scale and zero position; the grid
                // places them after repositionNow.
                GameObject line = Instantiate(blankLine.gameObject);
                line.SetActive(true);
                line.transform.parent = gridCosts.transform;
                line.transform.localScale = Vector3.one;
                line.transform.localPosition = Vector3.zero;
                // Names count down from price_20: the first entry is price_20, the fifth price_16,
                // the twelfth price_09; from the 22nd entry on the number is negative, e.g.
                // price_-1.
                line.name = "price_" + (20 - j).ToString().PadLeft(2, '0');
                var buyWindowLine = line.GetComponent<BuyWindowLine>();
                buyWindowLine.Init(item.Value, item.Key);
                j++;
            }
        // Asks the grid to lay out the new lines on its next update.
        gridCosts.repositionNow = true;


        BuyGemsWindowLine[] linesG = gridCostsGems.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
        for (int i = 0; i < linesG.Length; ++i)
        {
            linesG[i].gameObject.SetActive(false);
            Destroy(linesG[i].gameObject);
        }
        // The same rebuild for the gem grid, using the gem template and gem prices.
        prices = World.priceManager.GetPriceByType(Price.EPriceType.gems);
        j = 0;
        foreach (var item in prices)
        {
            GameObject line = Instantiate(blankLineGems.gameObject);
            line.SetActive(true);
            line.transform.parent = gridCostsGems.transform;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = Vector3.zero;
            line.name = "price_" + (20 - j).ToString().PadLeft(2, '0');
            var buyWindowLine = line.GetComponent<BuyGemsWindowLine>();
            buyWindowLine.Init(item.Value, item.Key);
            j++;
        }
        gridCostsGems.repositionNow = true;
            
    }

    /// <summary>
    /// Variant of InitCosts that clears the serialized lines and linesGems arrays instead of
    /// searching the grids and sets coin lines up through Init_WP8; gem lines still use Init.
    /// </summary>
    void InitCosts_WP8(){

            Debug.Log("======================== lines.Length " + lines.Length + " " + OpenIABSlots.formatted_prices.Count);
            for (int i = 0; i < lines.Length; ++i)
            {
                lines[i].gameObject.SetActive(false);
                Destroy(lines[i].gameObject);
            }
            var prices = World.priceManager.GetPriceByType(Price.EPriceType.coins);
            int j = 0;
            foreach (var item in prices)
            {
                GameObject line = Instantiate(blankLine.gameObject);
                line.SetActive(true);
                line.transform.parent = gridCosts.transform;
                line.transform.localScale = Vector3.one;
                line.transform.localPosition = Vector3.zero;
                line.name = "price_" + (20 - j).ToString().PadLeft(2, '0');
                var buyWindowLine = line.GetComponent<BuyWindowLine>();
                buyWindowLine.Init_WP8(item.Value, item.Key);
                j++;
            }
        gridCosts.repositionNow = true;

        Debug.Log("======================== linesGems.Length " + linesGems.Length + " " + OpenIABSlots.formatted_prices.Count);
        for (int i = 0; i < linesGems.Length; ++i)
        {
            linesGems[i].gameObject.SetActive(false);
            Destroy(linesGems[i].gameObject);
        }
        prices = World.priceManager.GetPriceByType(Price.EPriceType.gems);
        j = 0;
        foreach (var item in prices)
        {
            GameObject line = Instantiate(blankLineGems.gameObject);
            line.SetActive(true);
            line.transform.parent = gridCostsGems.transform;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = Vector3.zero;
            line.name = "price_" + (20 - j).ToString().PadLeft(2, '0');
            var buyWindowLine = line.GetComponent<BuyGemsWindowLine>();
            buyWindowLine.Init(item.Value, item.Key);
            j++;
        }
        gridCostsGems.repositionNow = true;
    }

    public void on_button_buy() {
        // Nothing is bought until a pack has been chosen.
        if (pack_name.Length == 0) {
            return;
        }
        OpenIABSlots.purchaseProduct(pack_name);
    }

    /// <summary>
    /// Removes the static purchase handler so the destroyed window no longer receives purchase
    /// events.
    /// </summary>
    private void OnDestroy() {
        Player.onPurchase -= InitCosts;
    }

}
