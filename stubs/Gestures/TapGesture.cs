// Replacement for the outside gesture library, only the members this project calls.
using UnityEngine;

/// <summary>A short touch that did not move.</summary>
public class TapGesture
{
	/// <summary>Where the finger touched, in pixels.</summary>
	public Vector2 Position;

	/// <summary>The object under the finger, or null.</summary>
	public GameObject Selection;
}
