/*
 * Holds a two-segment leg and works out how far its pivot is from the tip effector, clamped into
 * the range the two segments can span.
 */
using System;
using UnityEngine;

[Serializable]
public class Boss3IKLeg
{
	public Transform LegPivot;
	public Transform ClawPivot;
	public Boss3IKEffector TipEffector;
	public Transform Tip;
	public bool isRightOfCenter;
	[HideInInspector]
	public float legLength;
	[HideInInspector]
	public float clawLength;
	[HideInInspector]
	public float targetLength;
	[HideInInspector]
	public bool constantsRecalculated;

	public void RecalculateLengths()
	{
		// Segment lengths come from the pose at the first call only.
		if (!constantsRecalculated)
		{
			legLength = (LegPivot.position - ClawPivot.position).magnitude;
			clawLength = (ClawPivot.position - Tip.position).magnitude;
		}
		
		targetLength = (LegPivot.position - TipEffector.transform.position).magnitude;
		
		if (targetLength > legLength + clawLength)
		{
			// With segments 2 and 3, a target 6 away becomes 4.99.
			targetLength = legLength + clawLength - 0.01f;
		}

		if (targetLength < clawLength - legLength)
		{
					targetLength = clawLength - legLength + 0.01f;
				}
		
		constantsRecalculated = true;
	}
}
