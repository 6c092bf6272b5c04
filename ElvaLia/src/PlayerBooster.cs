/*
 * Unity component holding a booster's Id and Amount. ToData copies both into a new
 * PlayerBoosterData, and FromData copies them back unless the data is null.
 */
using UnityEngine;
using MiniJSON;

namespace ElvaLia {
	public class PlayerBooster : MonoBehaviour, ISerializableComponent<PlayerBoosterData> {

		public string Id;
		public int Amount;

		public PlayerBoosterData ToData() {
			PlayerBoosterData data = CreateDataInstance();
			data.Id = Id;
			data.Amount = Amount;
			return data;
		}

		public void FromData(PlayerBoosterData data) {
			if (data != null) {
				Id = data.Id;
				Amount = data.Amount;
			}
		}

		public PlayerBoosterData CreateDataInstance() {
			return new PlayerBoosterData();
		}
	}
}
