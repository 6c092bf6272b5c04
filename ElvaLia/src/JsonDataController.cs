using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Data controller whose JSON sits under its own section tag: new data is stored as
	/// {"&lt;tag&gt;": serialized object}, and the default asset is shipped in the same form. The
	/// data can also be rebuilt from the editing prefabs under PrefabsPath.
	/// </summary>
	public abstract class JsonDataController : DataController
	{
		public string PrefabsPath
		{
			get
			{
				return GetDefaultPrefabsPath();
			}
		}

		/// <summary>
		/// Tag of the JSON section that holds this controller's data.
		/// </summary>
		protected abstract string GetJsonTag();

		/// <summary>
		/// Resources folder of the prefabs the data is built from.
		/// </summary>
		protected abstract string GetDefaultPrefabsPath();

		/// <summary>
		/// Builds the data from the prefabs found under path (PrefabsPath when empty) and saves it.
		/// </summary>
		public abstract void LoadAndSaveDataFromPrefabs(string path);

		public abstract Object GetPrefab();

		public override void SetNewData<T>(T data)
		{
			currentData = (data != null) ? "{\"" + GetJsonTag() + "\":" + data.Serialize() + "}" : null;
		}
	}
}
