using UISpritePair = System.Collections.Generic.KeyValuePair<PerspectiveEntityDepth, UISprite>;
using Enumerable = System.Linq.Enumerable;

using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// This script relies on having a BossMonster or MonsterPart in the scene, which it will use to locate
/// sprites with the "MainMonsterBody" tag. Those sprites are then used to rewire the relativeTo property
/// of the PerspectiveEntityDepth script attached to this object (note that it also supports multiple such
/// instances). This allows us to use the same perspective scaling on two different monsters, normally
/// called Trakorzor and his sleeping body, as well as their child elements.
/// </summary>
public class DepthRewire : MonoBehaviour
{
	public PerspectiveEntityDepth[] RewiringTargets;
	public GameObject SearchIn;

	private void Start()
	{
		// Takes the first tagged sprite found under SearchIn, including inactive ones.
		UISprite mainPart = Enumerable.FirstOrDefault(SearchIn.FindComponentsInChildrenWithTag<UISprite>("MainMonsterBody", true));

		// When no tagged sprite exists, every target keeps whatever relativeTo it already had.
		if (mainPart != null)
		{
			// All targets share the same sprite, so their perspective scaling follows one body.
			foreach (var target in RewiringTargets)
				target.relativeTo = mainPart;
		}
	}
}
