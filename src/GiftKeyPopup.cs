/*
 * Hands the entered gift key to the gift redeem popup, and opens a social page by trying an app
 * link before a web page.
 */
using System.Collections;
using UnityEngine;

public class GiftKeyPopup : ParametrisedPopup
{
	public UILabel key;

	public UIInput input;

	private bool leftApp;

	public override void InitPopup(object arg)
	{
		input.value = string.Empty;
		input.RemoveFocus();
	}

	public void Close()
	{
		GameWidePopupController.Instance.Hide();
	}

	public void Redeem()
	{
		GameWidePopupController.Instance.Show("GiftRedeem", key.text);
	}

	public void Facebook()
	{
		StartCoroutine(OpenFacebookPage());
	}

	private IEnumerator OpenFacebookPage()
	{
		Application.OpenURL("fb://page/000000000000000");
		yield return new WaitForSeconds(1f);
		// A pause within that second means the app link took the player away, so the flag is
		// cleared and no web page opens. Otherwise the web link is the fallback.
		if (leftApp)
		{
			leftApp = false;
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
		}
	}

	private void OnApplicationPause()
	{
		leftApp = true;
	}
}
