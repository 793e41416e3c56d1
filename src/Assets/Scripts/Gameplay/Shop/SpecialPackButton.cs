/*
 * Like the ruby pack button but without an amount label: shows name and price, and buys the item's
 * id on click.
 */
using UnityEngine;

namespace Assets.Scripts.Gameplay.Shop
{
    public class SpecialPackButton : ShopButton<CashPurchaseItem>
    {
        public override void Init(BasePurchaseEntity info)
        {
            base.Init(info);
            name.text = Info.Name;
            price.text = info.PricesToString();
        }

        public override void Clicked()
        {
            Purchaser.Instance.BuyProductID(Info.Id);
        }
    }
}
