/*
 * Unity component that mirrors an achievement's Id and AchievedDate, copying them into a fresh
 * PlayerAchievementData through ToData and back through FromData, which ignores a null argument.
 */
using UnityEngine;
using MiniJSON;

namespace ElvaLia {
	public class PlayerAchievement : MonoBehaviour, ISerializableComponent<PlayerAchievementData> {

		public string Id;
		public string AchievedDate;

		public PlayerAchievementData ToData() {
			PlayerAchievementData data = CreateDataInstance();
			data.Id = Id;
			data.AchievedDate = AchievedDate;
			return data;
		}

		public void FromData(PlayerAchievementData data) {
			if (data != null) {
				Id = data.Id;
				AchievedDate = data.AchievedDate;
			}
		}

		public PlayerAchievementData CreateDataInstance() {
			return new PlayerAchievementData();
		}
	}
}
