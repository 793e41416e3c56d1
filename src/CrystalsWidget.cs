/*
 * Shows the owned Crystal and Ruby counts in two labels. OnEnable reads both counts from
 * InventoryManager and subscribes to its count-change event. OnDisable unsubscribes, so a disabled
 * widget gets no updates.
 */
using UnityEngine;

public class CrystalsWidget : MonoBehaviour
{
    public UILabel currentCrystals;
    public UILabel currentRubys;

    public void OnDisable()
    {
        InventoryManager.OnItemCountChanged -= UpdateItemCount;
    }

    public void OnEnable()
    {
        currentCrystals.text = InventoryManager.GetOwnedCount(InventoryItemType.Crystal).ToString();
        currentRubys.text = InventoryManager.GetOwnedCount(InventoryItemType.Ruby).ToString();

        InventoryManager.OnItemCountChanged += UpdateItemCount;
    }

    /// <summary>
    /// Changes to any other item type are ignored.
    /// </summary>
    private void UpdateItemCount(InventoryItemType type, int count)
    {
        if (type == InventoryItemType.Crystal)
            currentCrystals.text = count.ToString();
        else if (type == InventoryItemType.Ruby)
            currentRubys.text = count.ToString();
    }
    
    public void GoToShop()
    {
        // The shop cannot be opened until the tutorial reaches t3_BlockingTutorialsDone.
        if(TutorialPersistance.Value < TutorialProgress.t3_BlockingTutorialsDone)
            return;
        ScreenManager.Instance.SwitchScene(typeof(ShopScene), ShopType.Valuables);
    }
}
