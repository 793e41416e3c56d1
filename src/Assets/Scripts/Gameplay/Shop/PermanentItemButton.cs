/*
 * Shows an upgrade that is bought once. An owned upgrade hides the price and discount bars, shows
 * an owned bar and ignores clicks. While the button is enabled, a coroutine refreshes the discount
 * timer every half second from the special offer's remaining time; it is started in OnEnable and
 * stopped in OnDisable.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Gameplay.Shop
{
    public class PermanentItemButton : ShopButton<VirtualPurchaseUpgrade>
    {
        public GameObject priceBar;
        public GameObject alreadyOwnedBar;
        public GameObject discountBar;

        public UILabel discountTimer;
        /// <summary>
        /// Init caches this value and Clicked relies on it, so a change in ownership is only seen
        /// after Init runs again.
        /// </summary>
        private bool alreadyOwned;

        private const string timeLeftFormat = "{0:0}:{1:00}:{2:00}";
        private Coroutine _timerRunning;
    
        public override void Init(BasePurchaseEntity info)
        {
            base.Init(info);
            name.text = Info.Name;

            alreadyOwned = InventoryManager.HasOwned(Info.Grant);
            alreadyOwnedBar.SetActive(alreadyOwned);
            price.gameObject.SetActive(!alreadyOwned);
            price.text = Info.PricesToString();
            priceBar.SetActive(!alreadyOwned);

            // The discount bar needs both an unowned upgrade and the discounted subtype.
            discountBar.SetActive(!alreadyOwned && info is VirtualPurchaseDiscountedUpgrade);
        }

        public override void Clicked()
        {
            if(!alreadyOwned)
            {
                var panel = ((ShopScene)ScreenManager.Instance.CurrentScene).ShopDescriptionPanel;
                panel.gameObject.SetActive(true);
                panel.ShowPanel(Info);
            }
        }

        public void OnEnable()
        {
            _timerRunning = StartCoroutine(CountOfferTimeLeft());
        }

        public void OnDisable()
        {
            StopCoroutine(_timerRunning);
        }

        public IEnumerator CountOfferTimeLeft()
        {
            while(true)
            {
                var timeLeft = SpecialOfferManager.GetTimeUntilEndOfOffer();
                // A missing or negative time shows as zero instead of a negative clock.
                timeLeft = timeLeft == null || (timeLeft.HasValue && timeLeft.Value < TimeSpan.Zero) 
                    ? TimeSpan.Zero 
                    : timeLeft;

                // Whole hours, minutes and seconds are shown, so a day shows as 24 hours.
                discountTimer.text = string.Format(
                    timeLeftFormat,
                    (int)timeLeft.Value.TotalHours,
                    timeLeft.Value.Minutes,
                    timeLeft.Value.Seconds);
                // Polling every half second keeps the seconds digit current without updating every
                // frame.
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
