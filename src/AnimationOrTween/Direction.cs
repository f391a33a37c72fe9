/*
 * Three-way play direction where Reverse is -1, Toggle 0 and Forward 1.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward
	}
}
