/*
 * Holds a distance travelled along one RailPath and turns it into positions and a 0 to 1 progress
 * fraction.
 */
using UnityEngine;

using Enumerable = System.Linq.Enumerable;
using IEnumerator = System.Collections.IEnumerator;

public class RailPathProgress
{
	public RailPath path;

	public RailPathProgress(RailPath path)
	{
		this.path = path;
	}

	public float Distance { get; set; }

	public bool AdvanceCurrentPath(float monsterSpeed)
	{
		Distance += Time.deltaTime * monsterSpeed;

		// Clamps at the end and reports false, so callers can tell the rail is finished.
		if (Distance >= path.RailLength)
		{
			Distance = path.RailLength;
			return false;
		}

		return true;
	}

	public Vector2 GetPosition()
	{
		return path.GetPositionByDistance(Distance);
	}

	public Vector2 GetFuturePosition()
	{
		// Looks five units ahead; past the end this yields the final point.
		return path.GetPositionByDistance(Distance + 5f);
	}

	public float GetTotalProgress()
	{
		return Distance / path.RailLength;
	}

	public void SetTotalProgress(float progress)
	{
		Distance = progress * path.RailLength;
	}
}
