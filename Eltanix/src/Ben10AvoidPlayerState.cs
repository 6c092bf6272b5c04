/*
 * An avoid state that inherits the from-above attack's lane, roll and tap handling. It ignores
 * module-object hits, hurt collisions and floor hits, but still passes projectile hits to the
 * base. On start it hides the shadow, spawns a particle attached to the player, clears
 * AttackPosition and builds its own jump from JumpConfig.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Esta clase define el estado AvoidPlayerState del player.  
	/// </summary>
	public class Ben10AvoidPlayerState : Ben10AttackFromAbovePlayerState
	{
		/// <summary>
		/// Copied into CurrentAttackTime on each start.
		/// </summary>
		public float AttackTime = 0.1f;
		public GameObject HitParticle;
		protected float CurrentAttackTime;

		public Ben10AvoidPlayerState() : base()
		{}

		/// <summary>
		/// Does not call base, so module-object hits have no effect here.
		/// </summary>
		public override void OnHitModuleObject(CollisionData data) 
		{
			// Do Nothing            
		}

		#region ModuleObject hit

		protected override void OnCollisionActionHurt(CollisionData data)
		{
		}

		public override void OnHitProjectile(CollisionData collisionData)
		{
			// Projectile hits still go through the base handling.
			base.OnHitProjectile(collisionData);
		}

		#endregion

		public override void OnHitFloor(CollisionData collisionData)
		{
		}

		public override void OnJump()
		{
			// The jump-attack check runs before base.OnJump, and base.OnJump still runs
			// afterwards, repeating its own check.
			if (EnemyDetector != null && 
				PlayerController.Config.AttackConfig.JumpAttack && PlayerController.Config.AttackConfig.JumpAttack && 
				EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.BACK_WALK))
			{				
				this.ChangeState(PlayerController.JUMP_ATTACK, true);
			}

			base.OnJump();
		}

		#region Animation

		protected override int GetIndexAnimationTrigger()
		{
			int index = Ben10PlayerState.AlternativeAnimationTrigger(this);

			return index;
		}

		#endregion Animation

		/// <summary>
		/// Operaciones realizadas al activarse el estado.
		/// </summary>
		protected override void StartActions()
		{
			// The shadow is disabled before the base start runs.
			if (((Ben10PlayerController)PlayerController) != null)
			{
				((Ben10PlayerController)PlayerController).EnableShadow(false);
			}

			// The detector is assigned before base.StartActions, so it is already set while the
			// parent start runs; the parent then assigns it again.
			EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
			base.StartActions();

			if (HitParticle != null)
			{
				GameObject go = (GameObject)GameObject.Instantiate(HitParticle,
					                              PlayerController.transform.position + Vector3.back, Quaternion.identity);
				// Parented to the player object itself rather than to the character's particle
				// emitter.
				go.transform.SetParent(PlayerController.gameObject.transform);
			}

			PlayerController.Data.AttackPosition = false;

			CurrentAttackTime = AttackTime;
		}

		/// <summary>
		/// Operaciones realizadas al finalizar el estado.
		/// Inicializar los datos del estado.
		/// </summary>
		protected override void FinishActions()
		{
			base.FinishActions();
		}

		protected override void ConfigJump()
		{
			// Does not call base. Height comes from JumpConfig, and speed is half of JumpTime,
			// e.g. 0.8 gives 0.4; height 2 × multiplier 1.5 gives 3.
			JumpHeight = PlayerController.Config.JumpConfig.JumpHeight;
			JumpSpeed = PlayerController.Config.JumpConfig.JumpTime * 0.5f;
			JumpCurve = PlayerController.Config.JumpConfig.JumpCurve;

			JumpHeight *= PlayerController.Config.JumpConfig.JumpAfterAboveAttackMultiplier;
		}
	}
}
