/// <summary>
/// The "RewardRoll" popup: starts the hour's wait for the next free roll and hands over to the free
/// roll's wheel at once.
/// </summary>
public class RewardRollPopup : ParametrisedPopup
{
	public override void InitPopup(object arg)
	{
		FreeRollsManager.SetShopFreeRollToNow();
		// The same eight slots FreeRollVideoPopup.ClickedPay spins while the roll is free.
		ItemGrant[] rewards = new ItemGrant[]
		{
			new ItemGrant(InventoryItemType.Crystal, 200, false),
			new ItemGrant(InventoryItemType.Ruby, 1, false),
			new ItemGrant(InventoryItemType.Crystal, 100, false),
			new ItemGrant(InventoryItemType.Crystal, 50, false),
			new ItemGrant(InventoryItemType.Ruby, 3, false),
			new ItemGrant(InventoryItemType.Magic_1, 1, false),
			new ItemGrant(InventoryItemType.Magic_2, 1, false),
			new ItemGrant(InventoryItemType.Magic_1, 1, false)
		};
		GameWidePopupController.Instance.Show("SpinShield", new SpinShieldPopupParams(rewards, delegate
		{
		}, "downArrow"));
	}
}
