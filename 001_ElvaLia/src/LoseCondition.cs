using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Inspector form of a way to lose a level (on a level prefab): a condition type and the
	/// amount at which the level is lost, e.g. lives lost.
	/// </summary>
	public class LoseCondition : MonoBehaviour
	{
		public int Type;
		public float Quantity;

		/// <summary>
		/// True once the value reached the amount that loses the level.
		/// </summary>
		public virtual bool IsLost(float value)
		{
			return value >= Quantity;
		}
	}
}
