/*
 * Three-way direction with Reverse as -1, Forward as +1 and Toggle as zero.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
