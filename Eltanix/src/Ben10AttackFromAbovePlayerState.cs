/*
 * Extends the from-above attack by turning inputs into follow-up attack states. A follow-up is
 * chosen when the enemy detector finds an enemy at the relevant location and the matching
 * AttackConfig flag is on; otherwise the base behaviour runs. The detector is fetched in
 * StartActions, so every input handler checks it for null.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Esta clase define el estado AttackFromAbovePlayerState del player.  
	/// </summary>
	public class Ben10AttackFromAbovePlayerState : AttackFromAbovePlayerState
	{
		protected Ben10EnemyDetector EnemyDetector;

		public Ben10AttackFromAbovePlayerState() : base()
		{}

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			// Unlike the enemy-attack state, CanChangeLane is called here with true.
			if (PlayerController != null && 
				PlayerController.CanChangeLane(_direction, true))
			{
				if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
				{
					// The lookup is mirrored: a LEFT swipe checks for an enemy at RIGHT and starts
					// CROSS_ATTACK_RIGHT, and RIGHT checks LEFT.
					if (_direction == ChangeLaneDirection.LEFT)
					{
						if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT) != null)
						{
							this.ChangeState(PlayerController.CROSS_ATTACK_RIGHT, true);
						}
						else
						{
							base.OnChangeLane(_direction);
						}
					}
					else if (_direction == ChangeLaneDirection.RIGHT)
					{
						if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT) != null)
						{
							this.ChangeState(PlayerController.CROSS_ATTACK_LEFT, true);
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
			// The base jump runs first. The state then switches to JUMP_ATTACK if an enemy is at
			// BACK_WALK.
			base.OnJump();

			if (EnemyDetector != null && 
				PlayerController.Config.AttackConfig.JumpAttack && PlayerController.Config.AttackConfig.JumpAttack && 
				EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.BACK_WALK))
			{				
				this.ChangeState(PlayerController.JUMP_ATTACK, true);
			}
		}

		public override void OnRoll()
		{
			// With no detector or DropAttack off, roll does nothing. Otherwise an enemy at
			// FRONT_RUN leads to DROP_ATTACK, and its absence leads to state 9.
			if (EnemyDetector != null && PlayerController.Config.AttackConfig.DropAttack)
			{
				if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FRONT_RUN))
				{
					this.ChangeState(PlayerController.DROP_ATTACK, true);				
				}
				else
				{
					this.ChangeState(9, true);
				}
			}
		}

		public override void OnTap()
		{
			if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
			{
				// For the character with Id "XLR8", the skill fires at once and the state stays.
				// Any other character queues SPECIAL_ATTACK for when the state finishes.
				if (PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Id.Equals("XLR8"))
				{
                    PlayerController.CurrentCharacter.DoSpecialSkill();
				}
				else
				{
					TransitionOnFinish = PlayerController.SPECIAL_ATTACK;
				}
			}
		}

		/// <summary>
		/// Operaciones realizadas al activarse el estado.
		/// </summary>
		protected override void StartActions()
		{
			base.StartActions();

			// The detector is fetched after base.StartActions.
			EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
		}
	}
}
