namespace ElvaLia
{
	/// <summary>
	/// A component (or other holder) that converts to and from its data object TData.
	/// </summary>
	public interface ISerializableComponent<TData>
	{
		TData ToData();

		void FromData(TData data);
	}
}
