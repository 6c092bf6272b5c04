namespace Eltanix
{
	/// <summary>
	/// Names of the layers the scene objects are sorted into, as the detectors look them up.
	/// </summary>
	public static class AestheticTags
	{
		public const string Enemy = "Enemy";
	}
}
