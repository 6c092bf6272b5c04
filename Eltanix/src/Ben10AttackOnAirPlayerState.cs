/*
 * A jump state entered after an above attack. On start it clears AttackPosition, and its jump
 * height is scaled by JumpAfterAboveAttackMultiplier. While airborne, a lane swipe becomes an
 * on-air cross attack when an enemy ahead on the opposite side is close enough in x; otherwise it
 * is an ordinary lane change. A second jump can become a jump attack, and roll and hurt collisions
 * are ignored.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Esta clase define el estado AttackOnAirPlayerState del player.  
	/// </summary>
	public class Ben10AttackOnAirPlayerState : JumpPlayerState
	{
		protected Ben10EnemyDetector EnemyDetector;

		public Ben10AttackOnAirPlayerState() : base()
		{}

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			if (PlayerController != null && 
				PlayerController.CanChangeLane(_direction, true))
			{
				if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
				{
					if (_direction == ChangeLaneDirection.LEFT)
					{
						// A LEFT swipe looks for an enemy at FRONT_RIGHT. With TrackWidth 3 and
						// the player at x 0, an enemy at x 2.5 gives 2.5 < 3 and starts the cross
						// attack, while one at x 4 falls back to the lane change.
						ModuleObject rightEnemy = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT_RIGHT);

						if (rightEnemy != null)
						{
							float rightEnemyX = rightEnemy.gameObject.transform.position.x;
							if (rightEnemyX - PlayerController.transform.position.x < Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth)
							{
								this.ChangeState(PlayerController.CROSS_ATTACK_RIGHT_ON_AIR, true);
							}
							else
							{
								base.OnChangeLane(_direction);
							}
						}
						else
						{
							base.OnChangeLane(_direction);
						}
					}
					else if (_direction == ChangeLaneDirection.RIGHT)
					{
						ModuleObject leftEnemy = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT_LEFT);
						if (leftEnemy != null)
						{
							float leftEnemyX = leftEnemy.gameObject.transform.position.x;
							// The left side allows TrackWidth + 2. With TrackWidth 3, an enemy up
							// to 5 units to the left triggers CROSS_ATTACK_LEFT_ON_AIR.
							if (PlayerController.transform.position.x - leftEnemyX < Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth + 2f)
							{
								this.ChangeState(PlayerController.CROSS_ATTACK_LEFT_ON_AIR, true);
							}
							else
							{
								base.OnChangeLane(_direction);
							}
						}
						else
						{
							base.OnChangeLane(_direction);
						}
					}
					else
					{
						base.OnChangeLane(_direction);
					}
				}
				else
				{
					base.OnChangeLane(_direction);
				}
			}
		}

		public override void OnJump()
		{
			// The base jump runs before the jump-attack check, which needs a non-null enemy at
			// BACK_WALK.
			base.OnJump();

			if (EnemyDetector != null && 
				PlayerController.Config.AttackConfig.JumpAttack && PlayerController.Config.AttackConfig.JumpAttack && 
				EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.BACK_WALK) != null)
			{				
				this.ChangeState(PlayerController.JUMP_ATTACK, true);
			}
		}

		/// <summary>
		/// Empty, so roll input is ignored while in the air.
		/// </summary>
		public override void OnRoll()
		{
		}

		public override void OnTap()
		{
			if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
			{

			}
		}

		#region Projectile hit
		
		/// <summary>
		/// Hurt collisions are ignored during this jump.
		/// </summary>
		protected override void OnCollisionActionHurt(CollisionData data)
		{
		}
		#endregion
		
		/// <summary>
		/// Operaciones realizadas al activarse el estado.
		/// </summary>
		protected override void StartActions()
		{
			base.StartActions();

			// AttackPosition is cleared after the base start so the base cannot leave it set.
			PlayerController.Data.AttackPosition = false;

			EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
		}

		protected override void ConfigJump()
		{
			base.ConfigJump();

			// Applied after base.ConfigJump sets JumpHeight. For example, height 2 with multiplier
			// 1.5 becomes 3.
			JumpHeight *= PlayerController.Config.JumpConfig.JumpAfterAboveAttackMultiplier;
		}
	}
}
