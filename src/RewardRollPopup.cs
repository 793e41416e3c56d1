/// <summary>
/// The "RewardRoll" popup: starts the hour's wait for the next free roll and hands over to the free
/// roll's wheel at once.
/// </summary>
public class RewardRollPopup : ParametrisedPopup
{
	public override void InitPopup(object arg)
	{
		FreeRollsManager.SetShopFreeRollToNow();
		GameWidePopupController.Instance.Show("SpinShield", new SpinShieldPopupParams(FreeRollVideoPopup.Rewards, delegate
		{
		}, "downArrow"));
	}
}
