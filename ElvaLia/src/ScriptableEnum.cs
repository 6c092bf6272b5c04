namespace ElvaLia
{
	/// <summary>
	/// Base of the classes that hold a set of int ids as public constants (an open enum that other
	/// parts can extend by subclassing), e.g. GameModeTypeEnum.
	/// </summary>
	public abstract class ScriptableEnum<T> where T : ScriptableEnum<T>
	{
	}
}
