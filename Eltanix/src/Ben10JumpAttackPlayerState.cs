/*
 * Upward attack on the nearest enemy above the player. StartState takes the enemy at the Up
 * location from Ben10EnemyDetector and stores its AttackPosition, Update flies the controller
 * straight at that point, and arrival or a collision hands off to EnemyCollided. EnemyCollided
 * either hurts the enemy and moves to UpHitAttack or, with AvoidAttack on, dodges it; a boss
 * contact goes straight to UpHitAttack and puts the boss into its Attack state. With no usable
 * target, the state leaves at once through DefaultTransitionOnFinish.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class Ben10JumpAttackPlayerState : JumpPlayerState
	{
		protected Vector3 TargetPosition;
		protected EnemyController TargetEnemy;
		/// <summary>
		/// True when no target was found, so Update falls back to the base jump movement.
		/// </summary>
		protected bool IgnoreTargetPosition;

		public override void OnHitModuleObject(CollisionData collisionData)
		{
			if (collisionData != null && collisionData.ModuleObject != null && collisionData.ModuleObject.Config != null)
			{
				if (collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.ENEMY || collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.BOSS)
				{
					if (collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.BOSS)
					{
						ChangeState((int)Ben10PlayerStateEnum.UpHitAttack, true);
						collisionData.ModuleObject.gameObject.GetComponentInParent<Ben10BossEnemyController>().ChangeState((int)BossStateEnum.Attack);
					}
					else
					{
						EnemyController enemyController = collisionData.HitInfo.gameObject.GetComponent<EnemyController>();
						EnemyCollided(enemyController);
					}
					// Returning here skips base.OnHitModuleObject, so enemy and boss contacts are
					// handled only in this state.
					return;
				}
			}
			base.OnHitModuleObject(collisionData);
		}

		public override void StartState()
		{
			if (PlayerController as Ben10PlayerController != null)
			{
				(PlayerController as Ben10PlayerController).EnableShadow(false);
			}

			base.StartState();
			IgnoreTargetPosition = false;
			// AttackPosition marks the attack as not yet resolved. EnemyCollided clears it, so the
			// avoid path runs at most once.
			PlayerController.Data.AttackPosition = true;
			Ben10EnemyDetector enemyDetector = PlayerController.GetComponentInChildren<Ben10EnemyDetector>();
			bool hasObjectiveEnemy = false;
			if (enemyDetector != null)
			{
				ModuleObject nearestEnemy = enemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Up);
				if (nearestEnemy != null)
				{
					EnemyController enemyController = nearestEnemy.gameObject.GetComponentInHierarchy<EnemyController>(true);
					if (enemyController != null && enemyController.AttackPosition != null)
					{
						TargetPosition = enemyController.AttackPosition.position;
						TargetEnemy = enemyController;
						hasObjectiveEnemy = true;
					}
					else
					{
						Debug.LogError("[Ben10JumpAttackPlayerState] You found a Module Object with no EnemyController inside: " + nearestEnemy.name);
						IgnoreTargetPosition = true;
					}
				}
				else
				{
					IgnoreTargetPosition = true;
				}
			}
			// This branch is also reached when the player has no detector; IgnoreTargetPosition
			// then stays false.
			if (!hasObjectiveEnemy)
			{
				ChangeState(DefaultTransitionOnFinish, true);
			}
		}

		protected override void Update()
		{
			if (IgnoreTargetPosition)
			{
				base.Update();
			}
			else if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && PlayerController.CharacterController != null)
			{
				float deltaTime = Time.deltaTime;
				Vector3 targetDirection = TargetPosition - PlayerController.transform.position;
				// The direction is rescaled to length RollAttackSpeed, giving a straight,
				// constant-speed flight. Example: a speed of 20 at deltaTime 0.02 covers 0.4 units
				// per frame.
				targetDirection = targetDirection.normalized * PlayerController.Config.AttackConfig.RollAttackSpeed;
				PlayerController.CharacterController.Move((targetDirection) * deltaTime);
				if (Vector3.Distance(PlayerController.transform.position, TargetPosition) < 0.05f)
				{
					EnemyCollided(TargetEnemy);
				}
			}
		}

		/// <summary>
		/// Roll input is ignored during the attack.
		/// </summary>
		public override void OnRoll()
		{
		}

		/// <summary>
		/// With AvoidAttack on and AttackPosition already cleared, nothing happens. A null player
		/// or enemy ends the state through ApplyTransitionOnFinish.
		/// </summary>
		protected virtual void EnemyCollided(EnemyController enemyController)
		{
			if (PlayerController != null && enemyController != null)
			{
				if (!PlayerController.Config.AttackConfig.AvoidAttack)
				{
					PlayerController.Data.AttackPosition = false;
					enemyController.GetHurt(PlayerController.CurrentCharacter.Level.Attack, true);
					ChangeState((int)Ben10PlayerStateEnum.UpHitAttack, true);
				}
				else if (PlayerController.Data.AttackPosition)
				{
					PlayerController.Data.AttackPosition = false;
					enemyController.NotifyAvoided();
					ChangeState((int)Ben10PlayerStateEnum.AvoidEnemyUp, true);
				}
			}
			else
			{
				ApplyTransitionOnFinish();
			}
		}
	}
}
