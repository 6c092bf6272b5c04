/*
 * Copies one achievement's settings between this Unity component and an ArchievementsData record,
 * field by field; the Type and Atlas enums are stored in the record as plain ints and cast back
 * when it is read.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix {
	[System.Serializable]
	public class Archievements : MonoBehaviour , ISerializableComponent<ArchievementsData> {
		public string Id;
		public ArchievementType Type;

		public string Title;
		public string Description;
		public float Amount;

		public SpriteAtlas Atlas;
		public string ImageName;
		
		public int Tier;

		/// <summary>
		/// Fills a new instance from CreateDataInstance, so reassigning the returned record's
		/// fields leaves this component unchanged.
		/// </summary>
		public ArchievementsData ToData() {
			ArchievementsData result = CreateDataInstance ();

			result.Id = this.Id;
			result.Type = (int)this.Type;
			result.Amount = Amount;
			result.Atlas = (int)Atlas;
			result.Tier = this.Tier;

			result.Description = Description;
			result.Title = Title;
			result.ImageName = ImageName;

			return result;
		}

		/// <summary>
		/// A null record is ignored and every field keeps its current value.
		/// </summary>
		public void FromData(ArchievementsData data) {
			if(data != null) {
				this.Id = data.Id;
				this.Type = (ArchievementType)data.Type;
				this.Amount = data.Amount;
				this.Atlas = (SpriteAtlas)data.Atlas;
				this.Tier = data.Tier;

				this.Description = data.Description;
				this.Title = data.Title;
				this.ImageName = data.ImageName;
			}
		}
		
		public ArchievementsData CreateDataInstance() {
			return new ArchievementsData ();
		}
	}
}
