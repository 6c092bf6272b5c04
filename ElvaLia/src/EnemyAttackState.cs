/*
 * Runs an enemy's attack. On entry it records its box collider's center and size. If the enemy
 * stands in a different lane from the player, it widens the collider to ColliderXSize and shifts
 * it sideways by MoveControllerOffset, then schedules ResetToIdle after RestoreDelay. While the
 * state runs, Update puts the collider back once the player is close along z but far along x from
 * the attack position. ResetToIdle restores the collider, re-enables the enemy's detectors, turns
 * the child named Enemy to LookAtPoint and returns to Idle.
 */
using UnityEngine;

namespace ElvaLia
{
	public class EnemyAttackState : EnemyState 
	{
		// Constants -------------------------------------------------------------------------------

		// Public members --------------------------------------------------------------------------
		public float MoveControllerOffset = 3.0f;
		/// <summary>
		/// Seconds between entering the state and the Invoke of ResetToIdle.
		/// </summary>
		public float RestoreDelay = 3.0f;
		public float ColliderXSize = 4.5f;
		/// <summary>
		/// Update restores the collider once the x distance exceeds XOffsetToAttack while the z
		/// distance is below ZOffsetToAttack.
		/// </summary>
		public float XOffsetToAttack = 5.0f;
		public float ZOffsetToAttack = 3.0f;


		// Protected members -----------------------------------------------------------------------
		protected bool CanFly = false;
		/// <summary>
		/// Set once Update has restored the collider, so the distance check stops; ResetToIdle and
		/// FinishActions clear it again.
		/// </summary>
		protected bool Restored = false;
		protected BoxCollider EnemyCollider = null;
		protected Transform EnemyObject = null;

		protected Vector3 LookAtPoint = Vector3.zero;
		protected Vector3 ColliderInitialPosition = Vector3.zero;
		protected Vector3 ColliderInitialSize = Vector3.zero;

		protected Transform PlayerTransform = null;

		// Unity methods ---------------------------------------------------------------------------

		// Public methods --------------------------------------------------------------------------
		protected override void StartActions ()
		{
			base.StartActions ();
			
			CanFly = this.EnemyController.EnemyConfig.CanFly;

			EnemyCollider = this.EnemyController.gameObject.GetComponent<BoxCollider>();

			if (EnemyCollider != null) 
			{
				ColliderInitialPosition = EnemyCollider.center;
				ColliderInitialSize = EnemyCollider.size;
			}

			// Runs after the initial center and size are stored, so RestoreCollider later puts
			// back the unshifted values rather than the shifted ones.
			ChangeColliderPosition (Singleton<GameManager>.Instance.PlayerManager.PlayerController.Data.ActualLane);
			// Child transform named Enemy, or null when there is none; ResetToIdle turns it.
			EnemyObject = GetRealEnemyTransform();

			PlayerTransform = Singleton<PlayerManager>.Instance.PlayerController.transform;

			this.EnemyController.ActivateBall(true);
		}

		protected override void FinishActions ()
		{
			Restored = false;
			// Restored before base.FinishActions, which may destroy this state's object when
			// DestroyOnFinish is set.
			RestoreCollider ();
			base.FinishActions ();
		}

		protected virtual void ChangeColliderPosition(int PlayerLane)
		{
			float newOffset = 0;
			Vector3 oldCenter = this.EnemyCollider.center;
			Vector3 newCenter = Vector3.zero;

			int enemyLane = this.EnemyController.GetActualLane ();

			// Same-lane default; Vector3.back is then used as a world point for LookAt.
			this.LookAtPoint = Vector3.back;

			if (enemyLane != PlayerLane) 
			{
				if(enemyLane < PlayerLane)
				{
					newOffset = MoveControllerOffset;
					LookAtPoint = this.EnemyController.transform.position + new Vector3(+4.5f,0,0);
				}
				else if(enemyLane > PlayerLane)
				{
					newOffset = -MoveControllerOffset;
					LookAtPoint = this.EnemyController.transform.position + new Vector3(-1.5f,0,0);
				}

				// Example with MoveControllerOffset 3 and the player in a higher lane: newOffset
				// is 3, so a center x of 1 becomes 4, while a center x of -1 becomes -4.
				if(oldCenter.x < 0)
				{
					newCenter =  new Vector3(oldCenter.x - newOffset, oldCenter.y, oldCenter.z);
				}
				else
				{
					newCenter =  new Vector3(oldCenter.x + newOffset, oldCenter.y, oldCenter.z);
				}

				// Only the x size changes; y and z keep the collider's current values.
				this.EnemyCollider.size = new Vector3(ColliderXSize, this.EnemyCollider.size.y, this.EnemyCollider.size.z);
				this.EnemyCollider.center = newCenter;
			}

			// Always scheduled, even when the lanes match and the collider was left as it was.
			Invoke("ResetToIdle", RestoreDelay);
		}

		/// <summary>
		/// Called by name through Invoke, so renaming it stops the return to Idle without any
		/// compile error.
		/// </summary>
		public virtual void ResetToIdle()
		{
			RestoreCollider ();
			Restored = false;

			EnemyDetectors detectors = this.EnemyController.gameObject.GetComponent<EnemyDetectors> ();

			if(detectors != null)
			{
				detectors.ActivateAllStatesDetectors();
			}

			this.LookAtPoint = Vector3.back;
			this.EnemyObject.transform.LookAt (LookAtPoint);
			// Passes true so the controller finishes this state while switching.
			ChangeState ((int)EnemyStatesEnum.Idle, true );
		}

		public virtual void RestoreCollider()
		{
			this.EnemyCollider.center = ColliderInitialPosition;
			this.EnemyCollider.size = ColliderInitialSize;
			this.EnemyCollider.enabled = true;
		}

		/// <summary>
		/// GetComponentsInChildren includes the controller's own transform; the first transform
		/// whose name is exactly Enemy is returned.
		/// </summary>
		private Transform GetRealEnemyTransform()
		{
			Transform[] childArray = this.EnemyController.GetComponentsInChildren<Transform>();

			foreach (Transform child  in childArray) 
			{
				if(child.name.Equals("Enemy"))
				{
					return(child);
				}
			}

			return (null);
		}

		protected override void SetAnimationTrigger ()
		{
			bool canDoAnimation = true;

			// Skips the attack animation while the player's first active state is one of the two
			// slide or two vertical-jump states; otherwise the base picks a trigger.
			if(Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Eltanix.Ben10PlayerStateEnum.SlideLeft ||
				Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Eltanix.Ben10PlayerStateEnum.SlideRight ||
				Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Eltanix.Ben10PlayerStateEnum.VerticalJumpLeft ||
				Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Eltanix.Ben10PlayerStateEnum.VerticalJumpRight)
			{
				canDoAnimation = false;
			}

			if (canDoAnimation) 
			{
				base.SetAnimationTrigger ();
			}
		}

		public virtual void  Update ()
		{
			// Example with ZOffsetToAttack 3 and XOffsetToAttack 5: player z 10 and attack z 12
			// give ZDif 2, and player x 0 and attack x 6 give XDif 6, so the collider is restored
			// once.
			if(!Restored)
			{
				float ZPosPlayer = Singleton<GameManager>.Instance.PlayerManager.PlayerController.transform.position.z;
				float ZPosEnemy = this.EnemyController.AttackPosition.position.z;
				float XPosPlayer = Singleton<GameManager>.Instance.PlayerManager.PlayerController.transform.position.x;
				float XPosEnemy = this.EnemyController.AttackPosition.position.x;

				float ZDif = Mathf.Abs(ZPosEnemy - ZPosPlayer);
				float XDif = Mathf.Abs(XPosPlayer - XPosEnemy);

				if(ZDif < ZOffsetToAttack && XDif > XOffsetToAttack)
				{
					Restored = true;
					RestoreCollider();
				}
			}
		}
	}
}
