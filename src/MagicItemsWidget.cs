/*
 * Shows the owned counts of the five magic item types in five labels. The labels are filled on
 * enable and then kept current through InventoryManager's count-change event. The static
 * FindAndInit finds a widget in the scene and toggles its dummy object. GoToShop opens the
 * magic-items shop.
 */
using UnityEngine;

public class MagicItemsWidget : MonoBehaviour
{
    public UILabel current1;
    public UILabel current2;
    public UILabel current3;
    public UILabel current4;
    public UILabel current5;
    public GameObject dummy;

    /// <summary>
    /// Does nothing when no widget is in the scene; passing true for hideEntirely deactivates the
    /// dummy object.
    /// </summary>
    public static void FindAndInit(bool hideEntirely)
    {
        var magicItemsWidget = FindObjectOfType<MagicItemsWidget>();
        if (magicItemsWidget != null)
            magicItemsWidget.dummy.SetActive(!hideEntirely);
    }

    public void OnDisable()
    {
        // Unsubscribing here pairs with the subscription in OnEnable, so a disabled widget stops
        // receiving count changes.
        InventoryManager.OnItemCountChanged -= UpdateItemCount;
    }

    public void OnEnable()
    {
        current1.text = InventoryManager.GetOwnedCount(InventoryItemType.Magic_1).ToString();
        current2.text = InventoryManager.GetOwnedCount(InventoryItemType.Magic_2).ToString();
        current3.text = InventoryManager.GetOwnedCount(InventoryItemType.Magic_3).ToString();
        current4.text = InventoryManager.GetOwnedCount(InventoryItemType.Magic_4).ToString();
        current5.text = InventoryManager.GetOwnedCount(InventoryItemType.Magic_5).ToString();
        
        InventoryManager.OnItemCountChanged += UpdateItemCount;
    }

    /// <summary>
    /// Each type matches at most one check; any other type leaves every label unchanged.
    /// </summary>
    private void UpdateItemCount(InventoryItemType itemType, int count)
    {
        if (itemType == InventoryItemType.Magic_1)
            current1.text = count.ToString();
        if (itemType == InventoryItemType.Magic_2)
            current2.text = count.ToString();
        if (itemType == InventoryItemType.Magic_3)
            current3.text = count.ToString();
        if (itemType == InventoryItemType.Magic_4)
            current4.text = count.ToString();
        if (itemType == InventoryItemType.Magic_5)
            current5.text = count.ToString();
    }
    
    public void GoToShop()
    {
        ScreenManager.Instance.SwitchScene(typeof(ShopScene), ShopType.MagicItems);
    }
}
