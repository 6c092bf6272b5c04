using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// The enemy runs towards the player (towards negative z) at its AdvanceSpeed while the state
	/// is not paused.
	/// </summary>
	public class EnemyAdvanceState : EnemyState
	{
		protected float AdvanceSpeed = 0;

		protected override void StartActions()
		{
			base.StartActions();
			AdvanceSpeed = EnemyController.EnemyConfig.AdvanceSpeed;
		}

		protected virtual void Update()
		{
			if (IsStarted && !IsPaused)
			{
				EnemyController.transform.position += new Vector3(0, 0, -Time.deltaTime * AdvanceSpeed);
			}
		}
	}
}
