/*
 * Popup whose only action hides it through the shared popup controller.
 */
using UnityEngine;

public class CreditsPopup : ParametrisedPopup
{
	public UILabel key;

	public void Close()
	{
		GameWidePopupController.Instance.Hide();
	}
}
