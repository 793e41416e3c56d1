/*
 * Shows a virtual-currency pack's name, amount and price, and on click opens the shop scene's
 * description panel for it.
 */
using UnityEngine;

namespace Assets.Scripts.Gameplay.Shop
{
    public class CrystalPackButton : ShopButton<VirtualPurchaseItem>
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
            // The current scene must be a ShopScene, or the cast throws.
            var panel = ((ShopScene)ScreenManager.Instance.CurrentScene).ShopDescriptionPanel;
            panel.gameObject.SetActive(true);
            panel.ShowPanel(Info);
        }
    }
}
