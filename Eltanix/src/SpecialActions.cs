using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Something a level does on top of the usual run: an action when it starts (boss spawn,
	/// transformed start, recharge time...) or when it is finished (cinematic, restart...). The
	/// SpecialActionsManager lists them and finds the one of a level by AffectedLevelId.
	/// </summary>
	public class SpecialActions : MonoBehaviour
	{
		#region Public Variables

		/// <summary>
		/// Id of the level the action belongs to, e.g. "LVL_0060".
		/// </summary>
		public string AffectedLevelId;

		/// <summary>
		/// Only active actions are run.
		/// </summary>
		public bool IsActive = true;

		#endregion

		#region Public Functions

		/// <summary>
		/// Run when the level starts; start actions override it.
		/// </summary>
		public virtual void StartLevelAction()
		{
			Debug.Log("[SpecialActions] " + GetType().Name + " has no start action for " + AffectedLevelId);
		}

		/// <summary>
		/// Run when the level is finished; finish actions override it.
		/// </summary>
		public virtual void FinishLevelAction()
		{
			Debug.Log("[SpecialActions] " + GetType().Name + " has no finish action for " + AffectedLevelId);
		}

		#endregion
	}
}
