/*
 * Turns a chain of cubic Bezier curves into points spaced about SegmentLength apart along the
 * curve, so a position at any distance can be found by index and linear interpolation. The
 * constructor samples each curve finely and measures arc length. The lookup methods then read only
 * the stored points and the total length.
 */
using UnityEngine;

using System.Collections.Generic;
using IEnumerator = System.Collections.IEnumerator;
using Enumerable = System.Linq.Enumerable;

public class RailPath
{
	private const float SegmentLength = 10f;

	private Vector2[] _railPoints;
	private Vector2 _lastPoint;

	public RailPath(Vector2[] bezierPoints)
	{
		List<Vector2> segments = new List<Vector2>();

		float segmentDistance = 0f;

		float fullLength = 0f;

		Vector2? previous = null;

		var adjustment = AspectRatioManager.AdjustmentVector;

		var adjustedPoints = new Vector2[bezierPoints.Length];
		for (int k = 0; k < bezierPoints.Length; ++k)
			adjustedPoints[k] = bezierPoints[k] * (Vector2)adjustment;

		// Points are read in groups of four per curve, and points past a multiple of four are
		// skipped here. The final input point still ends the rail.
		for (int i = 0; i < bezierPoints.Length / 4; i++)
		{
			var pathSegment = new BezierPath(
				adjustedPoints[i * 4 + 0],
				adjustedPoints[i * 4 + 1],
				adjustedPoints[i * 4 + 2],
				adjustedPoints[i * 4 + 3]);

			const float increment = 0.0001f;
			float t = 0f;
			while (true)
			{
				var point = pathSegment.GetPosition(t);

				if (previous != null)
				{
					var distance = (point - previous.Value).magnitude;

					// Guard against weird stray distance values
					if (distance < 20f)
					{
						segmentDistance += distance;
						fullLength += distance;

						if (segmentDistance > SegmentLength)
						{
							segments.Add(point);
							// Subtracting rather than resetting keeps the overshoot, so spacing
							// does not drift. The running distance also carries across curve
							// joins.
							segmentDistance -= SegmentLength;
						}
					}
				}
				else
					segments.Add(point); // the start, so stored point k sits k segments along

				previous = point;

				t += increment;
				if (t > 1f)
					break;
			}
		}

		segments.Add(Enumerable.Last(adjustedPoints));

		_railPoints = segments.ToArray();
		_lastPoint = Enumerable.Last(adjustedPoints);
		RailLength = fullLength;
	}

	public float RailLength { get; private set; }

	public Vector2 GetPositionByDistance(float distance)
	{
		if (distance >= RailLength)
			return _lastPoint;

		// Example: distance 25 gives index 2 and remainder 0.5, halfway between stored points 2
		// and 3.
		var firstIndex = Mathf.FloorToInt(distance / SegmentLength);
		var remainder = (distance % SegmentLength) / SegmentLength;

		firstIndex = Mathf.Clamp(firstIndex, 0, _railPoints.Length - 1);

		var firstPoint = _railPoints[firstIndex];
		var secondPoint = firstIndex + 1 >= _railPoints.Length ? _lastPoint : _railPoints[firstIndex + 1];

		// Guard against generating a sudden jump on the last point of the movement. It's ok to do that
		// when the monster escapes or wins.
		if ((firstPoint - secondPoint).magnitude > 20f)
			return secondPoint;

		return Vector2.Lerp(firstPoint, secondPoint, remainder);
	}

	public Vector2 GetPositionByProgress(float progress)
	{
		progress = Mathf.Clamp01(progress);
		return GetPositionByDistance(progress * RailLength);
	}
}
