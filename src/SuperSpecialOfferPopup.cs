/*
 * Shows the current special upgrade offer. InitPopup picks the sprite and discounted purchase for
 * the offer type from SpecialOfferManager, fills the labels, and starts a coroutine that refreshes
 * a countdown. Buy hands the purchase to PurchaseManager; on success the popup closes and the shop
 * opens on its specials page.
 */
using System;
using System.Collections;
using UnityEngine;

public class SuperSpecialOfferPopup : ParametrisedPopup
{
    private const string timeLeftFormat = "Offer ends in [FFD700]{0:0}:{1:00}:{2:00}[-]";

    public UILabel itemName;
    public UILabel itemDescription;
    public UISprite itemIcon;
    public UILabel itemPrice;
    public UILabel timeText;

    private VirtualPurchaseUpgrade _currentPurchase;

    public override void InitPopup(object arg)
    {
        // Each of the three checks sets both the sprite and _currentPurchase, and the labels below
        // read _currentPurchase.
        var type = SpecialOfferManager.GetOfferType();

        if (type == UpgradeItemType.SuperiorSupply)
        {
            itemIcon.spriteName = "shopSpecSupplies";
            _currentPurchase = ItemPricesRepository.SuperiorSupplyDiscount;
        }

        if (type == UpgradeItemType.SuperiorWealth)
        {
            itemIcon.spriteName = "shopSpecWealth";
            _currentPurchase = ItemPricesRepository.SuperiorWealthDiscount;
        }

        if (type == UpgradeItemType.SuperiorRewardWheel)
        {
            itemIcon.spriteName = "shopSpecWheel";
            _currentPurchase = ItemPricesRepository.SuperiorRewardWheelDiscount;
        }

        itemIcon.MakePixelPerfect();
        itemPrice.text = _currentPurchase.PricesToString();
        itemName.text = _currentPurchase.Name;
        itemDescription.text = _currentPurchase.Description;

        StartCoroutine(CountOfferTimeLeft());
    }

    public IEnumerator CountOfferTimeLeft()
    {
        while (true)
        {
            // A missing end time or one already past is shown as zero.
            var timeLeft = SpecialOfferManager.GetTimeUntilEndOfOffer() ?? TimeSpan.Zero;

            if (timeLeft < TimeSpan.Zero)
            {
                timeLeft = TimeSpan.Zero;
            }

            // Whole hours are shown, so 1 day 2 h shows as 26:00:00.
            timeText.text = string.Format(
                timeLeftFormat,
                (int)timeLeft.TotalHours,
                timeLeft.Minutes,
                timeLeft.Seconds);

            // WaitForSeconds uses scaled time, so the countdown refreshes twice per game second
            // and stops refreshing while the time scale is zero.
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void Close()
    {
        GameWidePopupController.Instance.Hide();
    }

    public void Buy()
    {
        // The analytics name is built once, so the success event reports the same name as the
        // attempt.
        var analyticsName = "SpecialOffer:" + _currentPurchase.Grant.ToString();
        PurchaseManager.AttemptBuy(_currentPurchase, analyticsName, () =>
        {
            GameWidePopupController.Instance.Hide();
            ScreenManager.Instance.SwitchScene(typeof(ShopScene), ShopType.Specials);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PurchaseFinished:" + analyticsName);
        });
    }
}
