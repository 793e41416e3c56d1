/*
 * Base for scenes, with empty open and close hooks and a required Back handler.
 */
using UnityEngine;

public abstract class SceneBase : MonoBehaviour {

	public virtual void Opened(params object[] freeParams)
	{

	}

	public virtual void Closed()
	{

	}

	public virtual void PostOpened()
	{

	}

	public abstract void Back();

	/// <summary>
	/// An index past the end returns defValue; otherwise the cast throws on a mismatched type.
	/// </summary>
	protected T GetParam<T>(int index, T defValue = default(T), params object[] freeParams)
	{
		if(freeParams.Length <= index)
		{
			return defValue;
		}
		return (T)freeParams[index];
	}
}
