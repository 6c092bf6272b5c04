// Replacement for the outside gesture library, only the members this project calls.
using UnityEngine;

/// <summary>A finger dragging across the screen.</summary>
public class DragGesture
{
	public GestureRecognitionState State;

	/// <summary>Where the finger is, in pixels.</summary>
	public Vector2 Position;

	/// <summary>How far the finger moved since the last frame, in pixels.</summary>
	public Vector2 DeltaMove;
}
