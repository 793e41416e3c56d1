/*
 * Shows a real-money pack's name, amount and store price; a click starts a store purchase by the
 * item's id instead of opening a panel.
 */
using UnityEngine;

namespace Assets.Scripts.Gameplay.Shop
{
    public class RubyPackButton : ShopButton<CashPurchaseItem>
    {
        public UILabel amount;

        public override void Init(BasePurchaseEntity info)
        {
            base.Init(info);
            name.text = Info.Name;
            amount.text = "{x}" + Info.Grant.Amount;
            price.text = info.PricesToString();
        }

        public override void Clicked()
        {
            Purchaser.Instance.BuyProductID(Info.Id);
        }
    }
}
