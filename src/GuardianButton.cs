/*
 * Shows one guardian upgrade in a list. Init fills the name, icon and price and toggles the owned
 * and affordability markers, and Clicked opens the current GuardianScene's description panel for
 * the same info.
 */
using UnityEngine;

public class GuardianButton : MonoBehaviour
{
    public UILabel name;
    public UILabel price;
    public UISprite icon;
    public GameObject priceBar;

    public GameObject equiped;
    public GameObject canAffordIndicator;

    public VirtualPurchaseUpgrade info;
    
    public void Init(VirtualPurchaseUpgrade info)
    {
        this.info = info;

        name.text = info.Name;

        var hasGuardian = InventoryManager.HasOwned(info.Grant);
        // The affordability marker shows only for guardians not yet owned; owned ones show the
        // equipped marker in place of the price bar.
        canAffordIndicator.SetActive(!hasGuardian && AffordabilityManager.CanAffordGuardian(info));
        equiped.SetActive(hasGuardian);
        priceBar.SetActive(!hasGuardian);


        price.text = info.PricesToString();
        icon.spriteName = info.IconName;

        icon.MakePixelPerfect();
    }
    public void Clicked()
    {
        // Assumes the current scene is a GuardianScene; otherwise the cast gives null.
        var scene = ScreenManager.Instance.CurrentScene as GuardianScene;
        var panel = scene.GuardianDescriptionPanel;
        panel.gameObject.SetActive(true);
        panel.ShowPanel(info);
    }
}
