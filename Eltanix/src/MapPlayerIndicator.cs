using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// The player's marker on the map. It is placed on the first base it is given and then moves
	/// at Speed (units per second) to each new base.
	/// </summary>
	public class MapPlayerIndicator : MonoBehaviour
	{
		public float Speed = 300f;

		public MapBase TargetBase { get; protected set; }

		public virtual void SetNewTargetBase(MapBase mapBase)
		{
			bool firstBase = TargetBase == null;
			TargetBase = mapBase;

			if (firstBase && mapBase != null)
			{
				transform.position = GetTargetPosition();
			}
		}

		protected virtual void Update()
		{
			if (TargetBase != null)
			{
				transform.position = Vector3.MoveTowards(transform.position, GetTargetPosition(), Speed * Time.deltaTime);
			}
		}

		/// <summary>
		/// The base's indicator pivot, or the base itself without one.
		/// </summary>
		protected Vector3 GetTargetPosition()
		{
			return TargetBase.MapPlayerIndicatorPivot != null ? TargetBase.MapPlayerIndicatorPivot.position : TargetBase.transform.position;
		}
	}
}
