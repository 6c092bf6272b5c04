// Replacement for the outside gesture library, only the members this project calls.
using UnityEngine;

/// <summary>Converts screen distances, given in pixels, to other units.</summary>
public static class DistanceUnitExtensions
{
	public static Vector2 In(this Vector2 pixels, DistanceUnit unit)
	{
		float dpi = Screen.dpi;
		float scale = unit == DistanceUnit.Inches ? 1f / dpi : unit == DistanceUnit.Centimeters ? 2.54f / dpi : 1f;
		return new Vector2(pixels.x * scale, pixels.y * scale);
	}
}
