/*
 * Shows the popup argument as text in one label and hides the popup through the shared controller
 * on close.
 */
using UnityEngine;

public class MessageBoxPopup : ParametrisedPopup
{
    public UILabel description;

    public override void InitPopup(object arg)
    {
        description.text = arg.ToString();
    }

    public void Close()
    {
        GameWidePopupController.Instance.Hide();
    }
}
