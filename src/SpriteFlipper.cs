/*
 * Toggles a UISprite's flip between none and flipDirection every intervals seconds, starting
 * unflipped each time the component is enabled.
 */
using UnityEngine;
using System.Collections;

public class SpriteFlipper : MonoBehaviour
{
	
	private UISprite sprite;
	public UIBasicSprite.Flip flipDirection;
	public float intervals=1f;
	public SpriteFlipper()
	{
	}
	void Awake()
	{
		sprite = GetComponent<UISprite>();
	}
	
	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(KeepFlipping());
		sprite.flip = UIBasicSprite.Flip.Nothing;
	}
	
	IEnumerator KeepFlipping()
	{
		while(true)
		{
			// The wait comes before the toggle, so the first flip lands one full interval after
			// enabling.
			yield return new WaitForSeconds(intervals);
			var isUnflipped = sprite.flip == UIBasicSprite.Flip.Nothing;
			sprite.flip = isUnflipped? flipDirection:UIBasicSprite.Flip.Nothing;
		}
	}
}
