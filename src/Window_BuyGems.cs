/*
 * Gem shop window: Start hides the template line, subscribes InitCosts to Player.onPurchase and
 * builds the gem price list, and OnWindowShow adds the wheel purchase bonus reveal. The rebuild
 * and the bonus logic follow the gem half of Window_BuyCoins, without tabs or pack selection.
 * OnDestroy removes the purchase subscription.
 */
using DTO;
using UnityEngine;

using TObjectWindow = System.String;

public class Window_BuyGems : WindowBase
{

    public UIGrid gridCosts;
    public Transform blankLine;

    public UILabel labelBonusType;
    public UILabel labelBonusPercent;
    public Transform wheelBonus;
    /// <summary>
    /// Serialized lines cleared only by InitCosts_WP8; InitCosts looks up the lines under
    /// gridCosts.
    /// </summary>
    [SerializeField]
    private BuyGemsWindowLine[] lines;
    public override EGameWindow GetWindowType() {
        return EGameWindow.wnd_add_gems;
    }

    internal override bool CanShowBanner() {
        return true;
    }

    void Start() {
        // Moving the template out of the grid keeps InitCosts from destroying it along with the
        // old lines.
        blankLine.transform.parent = this.transform;
        blankLine.gameObject.SetActive(false);

        // Every purchase rebuilds the list; the sku passed in is not used.
        Player.onPurchase += InitCosts;
        InitCosts(string.Empty);
    }

    public override void OnWindowShow() {
        base.OnWindowShow();

        // Shown only for a bonus above 0, so a bonus of 10 reads "+10%". The object is toggled off
        // and on before a 0.2 s ease-in scale that ends in OnShowWheelBonusFinished.
        if(World.player.get_wheel_purchase_bonus() > 0) {
            wheelBonus.gameObject.SetActive(false);
            wheelBonus.gameObject.SetActive(true);
            labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus().ToString() + "%";
            TweenScale tween = TweenScale.Begin(wheelBonus.gameObject, 0.2f, Vector3.one);
            tween.method = UITweener.Method.EaseIn;
            tween.eventReceiver = this.gameObject;
            tween.callWhenFinished = "OnShowWheelBonusFinished";
            SoundManager.PlayFX("cash");
        }
    }

    void OnShowWheelBonusFinished() {
        BuyGemsWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
        for(int i = 0; i < lines.Length; ++i) {
            lines[i].GetComponent<BuyGemsWindowLine>().AnimateBonus();
        }
    }



    /// <summary>
    /// Destroys all gem lines under the grid, inactive ones too, then clones the template for each
    /// gem price and names the clones price_20, price_19 and so on.
    /// </summary>
    void InitCosts(string sku) {

            BuyGemsWindowLine[] lines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
            for (int i = 0; i < lines.Length; ++i)
            {
                // Deactivated before the end-of-frame Destroy so the old lines disappear at once.
                lines[i].gameObject.SetActive(false);
                Destroy(lines[i].gameObject);
            }
            var prices = World.priceManager.GetPriceByType(Price.EPriceType.gems);
            int j = 0;
            foreach (var item in prices)
            {
                GameObject line = Instantiate(blankLine.gameObject);
                line.SetActive(true);
                line.transform.parent = gridCosts.transform;
                line.transform.localScale = Vector3.one;
                line.transform.localPosition = Vector3.zero;
                line.name = "price_" + (20 - j).ToString().PadLeft(2, '0');
                var buyWindowLine = line.GetComponent<BuyGemsWindowLine>();
                buyWindowLine.Init(item.Value, item.Key);
                j++;
            }
        // Makes the grid lay out the new lines on its next update.
        gridCosts.repositionNow = true;
    }

    /// <summary>
    /// The same rebuild, but it clears the serialized lines array and sets the lines up through
    /// Init_WP8.
    /// </summary>
    private void InitCosts_WP8()
    {
        for (int i = 0; i < lines.Length; ++i)
        {
            lines[i].gameObject.SetActive(false);
            Destroy(lines[i].gameObject);
        }
        var prices = World.priceManager.GetPriceByType(Price.EPriceType.gems);
        int j = 0;
        foreach (var item in prices)
        {
            GameObject line = Instantiate(blankLine.gameObject);
            line.SetActive(true);
            line.transform.parent = gridCosts.transform;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = Vector3.zero;
            line.name = "price_" + (20 - j).ToString().PadLeft(2, '0');
            var buyWindowLine = line.GetComponent<BuyGemsWindowLine>();
            buyWindowLine.Init_WP8(item.Value, item.Key);
            j++;
        }
        gridCosts.repositionNow = true;
    }
    private void OnDestroy()
    {
        // Player.onPurchase is static, so without this removal the destroyed window would stay
        // subscribed.
        Player.onPurchase -= InitCosts;
    }
}
