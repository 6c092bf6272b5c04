/*
 * Slides an enemy sideways toward the player's lane while it advances along negative z, then
 * switches to Idle. StartActions fixes the direction, speed and target x once. Update then moves
 * the enemy each frame until its x falls inside the window of Offset either side of the target.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyChangeLane : EnemyState
	{
		// Constants -------------------------------------------------------------------------------
		
		// Public members --------------------------------------------------------------------------
		public float Offset = 0;
		
		// Protected members -----------------------------------------------------------------------
		protected float AdvanceSpeed = 0;
		protected float ChangeLaneSpeed = 0;
		
		protected PlayerController PlayerController = null;
		protected int EnemyLane = 0;
		protected float DestinationLaneXPosition = 0;
		
		protected float MinDestinationX = 0;
		protected float MaxDestinationX = 0;
		
		// Unity methods ---------------------------------------------------------------------------
		
		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			base.StartActions ();
			
			AdvanceSpeed = this.EnemyController.EnemyConfig.AdvanceSpeed;
			// Sideways speed is the advance speed plus 5; its sign is flipped below when the
			// player's lane number is lower.
			ChangeLaneSpeed = AdvanceSpeed + 5.0f;

			this.PlayerController = Singleton<GameManager>.Instance.PlayerManager.PlayerController;

			float XOffsetFromCenter = 1.5f;

			EnemyLane = this.EnemyController.GetActualLane();

			if(this.PlayerController.Data.ActualLane < EnemyLane)
			{
				ChangeLaneSpeed = -ChangeLaneSpeed;
				// Example with the player at x 0 in a lower lane and Offset 0.5: the target is
				// -1.5, the window runs from -2 to -1, and the enemy moves toward decreasing x.
				DestinationLaneXPosition = this.PlayerController.transform.position.x - XOffsetFromCenter;
			}
			else if(this.PlayerController.Data.ActualLane > EnemyLane)
			{
                DestinationLaneXPosition = this.PlayerController.transform.position.x - XOffsetFromCenter;
            }
			else if(this.PlayerController.Data.ActualLane == EnemyLane)
            {
                // Same lane: the target is the enemy's own x, so the first Update finds it inside
                // the window and goes to Idle.
                DestinationLaneXPosition = this.EnemyController.transform.position.x + 0;
            }

			
			MinDestinationX = DestinationLaneXPosition - Offset;
			MaxDestinationX = DestinationLaneXPosition + Offset;
		}
		
		protected override void FinishActions ()
		{
			base.FinishActions ();
		}
		
		protected virtual void Update ()
		{
			float advanceVelocity = Time.deltaTime * AdvanceSpeed;
			float changeLaneVelocity = Time.deltaTime * ChangeLaneSpeed;
			
			// The window is inclusive at both ends; with Offset 0, only an exact x match stops the
			// move.
			if(this.EnemyController.transform.position.x >= MinDestinationX && this.EnemyController.transform.position.x <= MaxDestinationX)
			{
				ChangeState((int)EnemyStatesEnum.Idle);
			}
			else
			{
				this.EnemyController.transform.position += new Vector3(changeLaneVelocity, 0, -advanceVelocity);
			}
		}
	}
}
