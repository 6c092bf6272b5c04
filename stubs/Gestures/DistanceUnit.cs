// Replacement for the outside gesture library, only the members this project calls.
public enum DistanceUnit
{
	Inches,
	Centimeters
}
