/*
 * Category menu for the shop: each button opens ShopScene with its category as the free parameter,
 * and the discount marker is refreshed from the offer state on each open.
 */
using UnityEngine;

public class ShopTypeScene : SceneBase
{
    public GameObject hasDiscountIndicator;

    public override void Opened(object[] freeParams)
    {
        this.hasDiscountIndicator.SetActive(SpecialOfferManager.IsOfferActive());
    }


    public override void Back()
    {
        ScreenManager.Instance.SwitchScene(typeof(ArmoryScene));
    }

    public void GoToValuables()
    {
        ScreenManager.Instance.SwitchScene(typeof(ShopScene), ShopType.Valuables);
    }

    public void GoToSpecials()
    {
        ScreenManager.Instance.SwitchScene(typeof(ShopScene), ShopType.Specials);
    }

    public void GoToMagicItems()
    {
        ScreenManager.Instance.SwitchScene(typeof(ShopScene), ShopType.MagicItems);
    }
}
