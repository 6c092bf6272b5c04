using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// A character effect that is a trail: its instance carries a TrailRenderer, which the attack
	/// states show and hide.
	/// </summary>
	public class CharacterTrailConfig : CharacterParticleConfig
	{
		#region Public Functions

		/// <summary>
		/// The trail of the effect's instance, null when the prefab has none.
		/// </summary>
		public TrailRenderer GetTrailInstance()
		{
			GameObject instance = GetInstance();

			return instance != null ? instance.GetComponentInChildren<TrailRenderer>(true) : null;
		}

		#endregion
	}
}
