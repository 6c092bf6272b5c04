// Replacement for the outside gesture library, only the members this project calls.
/// <summary>Where a gesture is in its life.</summary>
public enum GestureRecognitionState
{
	Started,
	InProgress,
	Ended,
}
