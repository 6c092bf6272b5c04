using UnityEngine;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Holds the data of one Ben10DataControllerType as JSON text. Data is the saved copy (kept in
	/// PlayerPrefs under a key per controller) when there is one, else the default data shipped as
	/// a TextAsset in Resources (GameData/&lt;type&gt;data unless a subclass names another asset).
	/// </summary>
	public class DataController
	{
		protected const string DEFAULT_DATA_FOLDER = "GameData/";
		protected const string SAVE_KEY_PREFIX = "data_";

		protected string defaultData;
		protected string currentData;

		public Ben10DataControllerType Type { get; protected set; }

		public string Data
		{
			get
			{
				return !string.IsNullOrEmpty(currentData) ? currentData : defaultData;
			}
		}

		public virtual void Init(Ben10DataControllerType type)
		{
			Type = type;
			LoadData();
		}

		/// <summary>
		/// Reads the default asset and the saved copy again.
		/// </summary>
		public virtual void LoadData()
		{
			defaultData = null;
			string assetPath = GetDefaultDataAssetPath();
			if (!string.IsNullOrEmpty(assetPath))
			{
				TextAsset asset = Resources.Load<TextAsset>(assetPath);
				if (asset != null)
				{
					defaultData = asset.text;
				}
			}

			currentData = PlayerPrefs.GetString(GetSaveKey(), null);
		}

		/// <summary>
		/// Replaces the data with the serialized object; SaveData keeps it.
		/// </summary>
		public virtual void SetNewData<T>(T data) where T : ISerializableObject<T>
		{
			currentData = (data != null) ? data.Serialize() : null;
		}

		/// <summary>
		/// Saves the data (or the given text) in PlayerPrefs under the controller's key (or the
		/// given one).
		/// </summary>
		public virtual void SaveData(string serializedData = null, string saveKey = null)
		{
			if (serializedData != null)
			{
				currentData = serializedData;
			}

			if (currentData != null)
			{
				PlayerPrefs.SetString(!string.IsNullOrEmpty(saveKey) ? saveKey : GetSaveKey(), currentData);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Resources path of the default data asset.
		/// </summary>
		protected virtual string GetDefaultDataAssetPath()
		{
			return DEFAULT_DATA_FOLDER + Type.ToString().ToLower() + "data";
		}

		protected virtual string GetSaveKey()
		{
			return SAVE_KEY_PREFIX + Type.ToString().ToLower();
		}
	}
}
