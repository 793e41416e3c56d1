/*
 * Shows a shop item's name, description and price, with either the buy buttons or the maxed
 * buttons visible depending on whether it is already owned. ShowPanel stores the item, and Buy
 * later reads it, so ShowPanel must run first. Buy passes the item to PurchaseManager with a
 * callback that hides the panel, reloads the screen, clears the stats cache and logs a
 * finished-purchase event.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class ShopDescriptionPanel : MonoBehaviour {
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public UILabel buyButtonPrice;
    public GameObject buyButtons;
    public GameObject maxedButtons;

    BasePurchaseEntity currentInfo;

    public void HidePanel() {
        gameObject.SetActive(false);
    }

    public void ShowPanel(BasePurchaseEntity info) {
        currentInfo = info;
        nameLabel.text = currentInfo.Name;
        descriptionLabel.text = currentInfo.Description;
        var purchased = IsAlreadyPurchased(info);
        buyButtons.SetActive(!purchased);
        maxedButtons.SetActive(purchased);
        buyButtonPrice.text = info.PricesToString();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only a VirtualPurchaseUpgrade can count as purchased, and only when its Grant is owned; any
    /// other entity returns false and always shows the buy buttons.
    /// </summary>
    public bool IsAlreadyPurchased(BasePurchaseEntity info) {
        var upgrade = info as VirtualPurchaseUpgrade;
        if (upgrade == null)
            return false;
        return InventoryManager.HasOwned(upgrade.Grant);
    }

    public void Buy() {
        var analyticsName = "ItemPurchase:" + currentInfo.Name;
        PurchaseManager.AttemptBuy(currentInfo, analyticsName, () => {
            HidePanel();
            ScreenManager.Instance.Reload();
            StatsCalculator.ClearCache();
            GameAnalytics.NewDesignEvent("PurchaseFinished:" + analyticsName);
        });
    }
}
