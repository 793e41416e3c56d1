/*
 * Lets an object remove its own game object through a public method call.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {

	public void MakeSelfDestruct()
	{
		Destroy(gameObject);
	}
}
