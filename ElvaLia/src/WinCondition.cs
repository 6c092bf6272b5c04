using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Inspector form of a level goal (on a level prefab): a win condition type and the amount to
	/// reach. Converted to and from WinConditionData.
	/// </summary>
	public class WinCondition : MonoBehaviour, ISerializableComponent<WinConditionData>
	{
		#region PUBLIC VARS
		public string Id;
		public int Type;
		public float Quantity;
		#endregion

		#region BASE METHODS
		/// <summary>
		/// The data is built by CreateDataInstance, so subclasses get their own data type.
		/// </summary>
		public virtual WinConditionData ToData()
		{
			WinConditionData data = CreateDataInstance();
			data.Id = Id;
			data.Type = Type;
			data.Quantity = Quantity;
			return data;
		}

		public virtual void FromData(WinConditionData data)
		{
			if (data != null)
			{
				Id = data.Id;
				Type = data.Type;
				Quantity = data.Quantity;
			}
		}

		public virtual WinConditionData CreateDataInstance()
		{
			return new WinConditionData();
		}
		#endregion
	}
}
