using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Inspector form of a level (root of a level prefab): id, chapter and its LevelSetting.
	/// Converted to and from LevelData.
	/// </summary>
	public class Level : MonoBehaviour, ISerializableComponent<LevelData>
	{
		public string Id;
		public int Chapter;
		public LevelSetting Setting;

		public virtual LevelData ToData()
		{
			LevelData data = CreateDataInstance();
			data.Id = Id;
			data.Chapter = Chapter;
			if (Setting != null)
			{
				data.Setting = Setting.ToData();
			}
			return data;
		}

		public virtual void FromData(LevelData data)
		{
			if (data != null)
			{
				Id = data.Id;
				Chapter = data.Chapter;
				if (Setting != null)
				{
					Setting.FromData(data.Setting);
				}
			}
		}

		public virtual LevelData CreateDataInstance()
		{
			return new LevelData();
		}
	}
}
