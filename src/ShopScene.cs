/*
 * Shows one shop category in a shared scroll view. Opened picks the category. LoadShop waits for
 * the shop manager to fill the panel, then sets the description text and scroll layout for that
 * category. lastType remembers the previous category so the scroll position resets only when the
 * category changes.
 */
using System.Collections;

public class ShopScene : SceneBase
{
    public UIScrollView dynamicPanel;
    public ShopType lastType;
    public ShopDescriptionPanel ShopDescriptionPanel;
    public UILabel DescriptionLabel;

    public override void Opened(object[] freeParams)
    {
        // With no parameters the Valuables category is shown.
        var type = freeParams.IsNullOrEmpty() ? ShopType.Valuables : (ShopType)freeParams[0];
        // Clears leftover drag momentum from the previous visit.
        this.dynamicPanel.currentMomentum = UnityEngine.Vector3.zero;
        if (this.lastType != type)
        {
            this.dynamicPanel.ResetPosition();
        }

        MagicItemsWidget.FindAndInit(type != ShopType.MagicItems);

        this.StartCoroutine(this.LoadShop(type));
    }

    public IEnumerator LoadShop(ShopType type)
    {
        yield return this.StartCoroutine(ShopManager.Instance.FillPanel(this.dynamicPanel.transform, type));

        if (type == ShopType.Valuables)
        {
            this.DescriptionLabel.text = "The shiniest of stones in the best prices";
            this.dynamicPanel.contentPivot = UIWidget.Pivot.Left;
            this.dynamicPanel.movement = UIScrollView.Movement.Horizontal;
        }

        if (type == ShopType.Specials)
        {
            this.DescriptionLabel.text = "Permanent boosts for your long lasting delight";

            this.dynamicPanel.contentPivot = UIWidget.Pivot.Center;
            this.dynamicPanel.movement = UIScrollView.Movement.Custom;
            // A zero custom movement vector keeps the Specials content from scrolling.
            this.dynamicPanel.customMovement = new UnityEngine.Vector2(0, 0);
        }

        if (type == ShopType.MagicItems)
        {
            this.DescriptionLabel.text = "Rare items for most demanding needs";

            this.dynamicPanel.contentPivot = UIWidget.Pivot.Left;
            this.dynamicPanel.movement = UIScrollView.Movement.Horizontal;
        }

        // Reset again after filling and re-pivoting so the new content starts at its pivot.
        if (this.lastType != type)
        {
            this.dynamicPanel.ResetPosition();
        }

        this.lastType = type;
    }

    public override void Back()
    {
        ScreenManager.Instance.SwitchScene(typeof(ShopTypeScene));
    }
}
