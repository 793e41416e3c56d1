/*
 * Evaluates one cubic Bezier curve in Bernstein form, giving the start point at t 0 and the end
 * point at t 1.
 */
using UnityEngine;

public class BezierPath
{
	private Vector2 _start;
	private Vector2 _c1;
	private Vector2 _c2;
	private Vector2 _end;
	
	public BezierPath(Vector2 start, Vector2 c1, Vector2 c2, Vector2 end)
	{
		_start = start;
		_c1 = c1;
		_c2 = c2;
		_end = end;
	}

	public Vector2 GetPosition(float t)
	{
		float i = 1f - t;

		Vector2 pos = i * i * i * _start 
					+ 3f * i * i * t * _c1
					+ 3f * i * t * t * _c2
					+ t * t * t * _end;

		return pos;
	}
}
