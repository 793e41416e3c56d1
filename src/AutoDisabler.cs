/*
 * Keeps its object active for disableAfter seconds of scaled time after each enable, then
 * deactivates it; re-enabling restarts the timer.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class AutoDisabler : MonoBehaviour
{
	public float disableAfter = 1.0f;

	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(StartWait());
	}

	IEnumerator StartWait()
	{
		gameObject.SetActive(true);

		yield return new WaitForSeconds(disableAfter);

		gameObject.SetActive(false);
	}
}
