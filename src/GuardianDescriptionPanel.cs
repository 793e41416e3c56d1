/*
 * Shows an upgrade's name, description and price, with buy or maxed buttons depending on
 * ownership. ShowPanel must run before Buy, which reads the stored upgrade; the purchase callback
 * records reward progress, closes the panel, reloads the screen, clears cached stats and logs
 * analytics.
 */
using UnityEngine;

public class GuardianDescriptionPanel : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel buyButtonPrice;
	public GameObject buyButtons;
	public GameObject maxedButtons;

	VirtualPurchaseUpgrade currentInfo;

	public void HidePanel() {
		gameObject.SetActive(false);
	}

	public void ShowPanel(VirtualPurchaseUpgrade info) {
		currentInfo = info;
		nameLabel.text = info.Name;
		descriptionLabel.text = info.Description;
		// Owning the granted item counts as maxed, so exactly one of the two button groups is
		// active.
		var hasOwned = InventoryManager.HasOwned(info.Grant);
		buyButtons.SetActive(!hasOwned);
		maxedButtons.SetActive(hasOwned);
		buyButtonPrice.text = info.PricesToString();
		gameObject.SetActive(true);
	}

	public void Buy() {
		var analyticsName = "Guardian:" + currentInfo.Grant.ToString();
		// The same analytics name goes to the purchase attempt and to the finish event sent from
		// the callback.
		PurchaseManager.AttemptBuy(currentInfo, analyticsName, () => {
			GameplayRewardsManager.IncrementProgress(GameplayRewardType.HireGuardianSpirit, 1);
			HidePanel();
			ScreenManager.Instance.Reload();
			StatsCalculator.ClearCache();
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PurchaseFinished:" + analyticsName);
		});
	}

}
