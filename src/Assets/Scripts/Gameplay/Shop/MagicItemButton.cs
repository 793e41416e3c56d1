/*
 * Fills a magic item button with the item's name, grant amount and prices, and opens the
 * description panel when clicked.
 */
using UnityEngine;

namespace Assets.Scripts.Gameplay.Shop
{
    public class MagicItemButton : ShopButton<VirtualPurchaseItem>
    {
        public UILabel amount;

        public override void Init(BasePurchaseEntity info)
        {
            base.Init(info);
            name.text = Info.Name;
            amount.text = "{x}" + Info.Grant.Amount;
            price.text = Info.PricesToString();
        }

        public override void Clicked()
        {
            var panel = ((ShopScene) ScreenManager.Instance.CurrentScene).ShopDescriptionPanel;
            // The panel is activated before ShowPanel, so it is visible once filled in.
            panel.gameObject.SetActive(true);
            panel.ShowPanel(Info);
        }
    }
}
