/*
 * Three Bezier control point modes, numbered 0 to 2 in declared order.
 */
using UnityEngine;

public enum BezierControlPointMode
{
	Free,
	Aligned,
	Mirrored
}
