/*
 * Base popup whose hooks do nothing and allow back by default.
 */
using UnityEngine;

public class ParametrisedPopup : MonoBehaviour
{
	public virtual void InitPopup(object arg)
	{

	}

	public virtual void OnClosed()
	{

	}

	public virtual bool ShouldPreventBack { get { return false; } }
}
