using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// A data object that reads itself from the dictionary MiniJSON gives and writes itself back as
	/// JSON text.
	/// </summary>
	public interface ISerializableObject<T>
	{
		T Deserialize(Dictionary<string, object> objectDict);

		string Serialize();

		string Serialize(T objectToSerialize);
	}
}
