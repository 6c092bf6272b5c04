using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Inspector form of a level's setting (on a level prefab): music, win conditions and
	/// recommended characters. Converted to and from LevelSettingData.
	/// </summary>
	public class LevelSetting : MonoBehaviour, ISerializableComponent<LevelSettingData>
	{
		public string LevelMusicID;
		public List<WinCondition> WinConditions = new List<WinCondition>();
		public List<string> RecommendedCharacters = new List<string>();

		public virtual LevelSettingData ToData()
		{
			LevelSettingData data = CreateDataInstance();
			data.LevelMusicID = LevelMusicID;
			data.RecommendedCharacters = new List<string>(RecommendedCharacters);
			data.WinConditions = new List<WinConditionData>();
			foreach (WinCondition winCondition in WinConditions)
			{
				if (winCondition != null)
				{
					data.WinConditions.Add(winCondition.ToData());
				}
			}
			return data;
		}

		/// <summary>
		/// Win condition data is copied into the existing WinCondition components in order; extra
		/// entries on either side are left as they are.
		/// </summary>
		public virtual void FromData(LevelSettingData data)
		{
			if (data != null)
			{
				LevelMusicID = data.LevelMusicID;
				RecommendedCharacters = data.RecommendedCharacters != null ? new List<string>(data.RecommendedCharacters) : new List<string>();
				if (data.WinConditions != null)
				{
					for (int i = 0, count = Mathf.Min(data.WinConditions.Count, WinConditions.Count); i < count; i++)
					{
						if (WinConditions[i] != null)
						{
							WinConditions[i].FromData(data.WinConditions[i]);
						}
					}
				}
			}
		}

		public virtual LevelSettingData CreateDataInstance()
		{
			return new LevelSettingData();
		}
	}
}
