/*
 * Offers a ruby pack large enough to cover a shortfall, shows its name, amount and price, and on
 * Buy starts a store purchase. Once the purchase completes, a one-shot callback hides the popup
 * and runs the caller's continuation.
 */
using System;
using System.Linq;
using UnityEngine;

public class OutOfRubysPopup : ParametrisedPopup
{
    /// <summary>
    /// The doubled braces in {{R}} produce a literal {R} token after string.Format.
    /// </summary>
    private const string descriptionFormat = "You will have enough if you purchase [99ff99]{0}[-]. "
        + "It contains {{R}}{1}. Would you like to purchase it now?";

    public UILabel description;
    public UILabel price;

    private OutOfRubysParams _params;
    private CashPurchaseItem adequatePack;

    public override void InitPopup(object arg)
    {
        _params = arg as OutOfRubysParams;

        var packs = ItemPricesRepository.GetRubyPacks();
        // Takes the first pack in list order whose grant covers the deficit. With packs 100, 500
        // and 1200 and a deficit of 120 this is 500; a deficit of 5000 falls back to the last
        // pack.
        adequatePack = packs.FirstOrDefault(x => x.Grant.Amount >= _params.rubysDeficit)
            ?? packs.Last();

        description.text = string.Format(descriptionFormat, adequatePack.Name, adequatePack.Grant.Amount);
        price.text = adequatePack.PricesToString();
    }

    public void Close()
    {
        GameWidePopupController.Instance.Hide();
    }

    public void Buy()
    {
        // The callback clears itself from the Purchaser before continuing, so a later purchase
        // does not run it again.
        Action<InventoryItemType, int> grant = (InventoryItemType t, int a) =>
        {
            Purchaser.Instance.justBoughtResponse = null;
            GameWidePopupController.Instance.Hide();
            _params.continueBuyingCallback.Invoke();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BoughtWithMoneyAlternative:" + _params.analyticsName);
        };

        // Set before BuyProductID so the callback is already in place when the purchase responds.
        Purchaser.Instance.justBoughtResponse = grant;
        Purchaser.Instance.BuyProductID(adequatePack.Id);
    }
}
