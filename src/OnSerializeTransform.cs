/*
 * Which transform parts to sync: position, rotation, scale, a pair, or all.
 */
using UnityEngine;

public enum OnSerializeTransform
{
	OnlyPosition,
	OnlyRotation,
	OnlyScale,
	PositionAndRotation,
	All
}
