/*
 * Lists the guardian upgrades as a horizontal row of buttons, rebuilt each time the scene opens,
 * with the description panel hidden at first; Back returns to the armory.
 */
using System;

public class GuardianScene : SceneBase
{
	public UnityEngine.Transform skillPanel;

	public UnityEngine.Transform postSpacer;

	public GuardianButton buttonPrefab;

	public GuardianDescriptionPanel GuardianDescriptionPanel;

	public override void Opened(object[] freeParams)
	{
		this.FillPanel();
		this.GuardianDescriptionPanel.HidePanel();
	}

	public override void Back()
	{
		ScreenManager.Instance.SwitchScene(typeof(ArmoryScene), new object[0]);
	}

	/// <summary>
	/// Buttons sit 190 units apart starting at x = 100. With three items they land at 100, 290 and
	/// 480, and the spacer goes to 670 - 85 = 585.
	/// </summary>
	public void FillPanel()
	{
		int positionX = 100;
		this.skillPanel.transform.KillAllChildren<GuardianButton>();
		ItemPricesRepository.GetGuardianItems().Each(delegate(VirtualPurchaseUpgrade guardian)
		{
			GuardianButton guardianButton = UnityEngine.Object.Instantiate<GuardianButton>(this.buttonPrefab);
			guardianButton.transform.RepositionToParent(this.skillPanel.transform);
			guardianButton.transform.localPosition = new UnityEngine.Vector3(positionX, 62f, 0f);
			guardianButton.Init(guardian);
			positionX += 190;
		});
		this.postSpacer.localPosition = new UnityEngine.Vector3(positionX - 85, 0f, 0f);
	}
}
