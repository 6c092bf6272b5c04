/*
 * A timed attack on one enemy, which is held in a static field shared by every instance.
 * StartActions plays the sound, spawns the hit particle, may turn on the drop-attack effect,
 * resets the countdown and enables camera shake. Update then moves the character each frame and
 * counts down. When the countdown reaches zero it applies whatever transition jump or roll input
 * queued in TransitionOnFinish. FinishActions clears the shared target.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;

namespace Eltanix
{
	/// <summary>
	/// Esta clase define el estado AttackEnemyPlayerState del player.  
	/// </summary>
	public class Ben10AttackEnemyPlayerState : PlayerState
	{
		/// <summary>
		/// Fallback duration in seconds, used by GetAttackTime when no tweak entry matches the
		/// current character.
		/// </summary>
		public float AttackTime = 0.5f;
		public GameObject HitParticle;
		public bool MustStopMovement;
		protected float CurrentAttackTime;

		/// <summary>
		/// Static, so one target is shared by all instances. StartActions reads it and
		/// FinishActions sets it back to null.
		/// </summary>
		public static EnemyController TargetEnemy;

		public Ben10AttackEnemyPlayerState() : base()
		{}

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			// The swipe only reaches the base handler when CanChangeLane, called here with false,
			// allows it.
			if (PlayerController != null && 
				PlayerController.CanChangeLane(_direction, false))
			{
				base.OnChangeLane(_direction);
			}
		}

		public override void OnJump()
		{
			// Jump does not interrupt the attack. It only queues JUMP, which Update applies once
			// CurrentAttackTime runs out.
			TransitionOnFinish = PlayerController.JUMP;
		}

		public override void OnRoll()
		{
			TransitionOnFinish = PlayerController.CLIMB_UP;
		}

		public override void OnTap()
		{
			if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
			{
			}
		}

		#region ModuleObject hit
		
		/// <summary>
		/// These overrides do not call base, so run, hurt and return collisions have no effect
		/// while attacking.
		/// </summary>
		protected override void OnCollisionActionRun(CollisionData data)
		{
			// Ignore the collision			
		}
		
		protected override void OnCollisionActionHurt(CollisionData data)
		{
		}

		protected override void OnCollisionActionReturn(CollisionData data)
		{
		}
		#endregion
		
		/// <summary>
		/// Left empty without calling base, so floor hits are ignored in this state.
		/// </summary>
		public override void OnHitFloor(CollisionData collisionData)
		{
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
			base.StartActions();

			// The sound plays only for the controller whose id is "DefaultController".
			if (SFX != null && PlayerController.Config.ControllerId.Equals("DefaultController"))
			{
				GameManager.Instance.SoundManager.PlaySound(SFX);
			}

			if (HitParticle != null)
			{
				// Spawned one unit along Vector3.back from the player. If the character has a
				// particle emitter, the particle is reparented to it so it follows the character.
				GameObject go = (GameObject)GameObject.Instantiate(HitParticle,
					                PlayerController.transform.position + Vector3.back, Quaternion.identity);

				if (PlayerController.CurrentCharacter.ParticleEmitter != null)
				{
					go.transform.SetParent(PlayerController.CurrentCharacter.ParticleEmitter.gameObject.transform);
				}
			}

			// The drop-attack effect needs MustStopMovement and a target whose type is neither
			// objective nor special. FinishState turns it off whenever MustStopMovement is set,
			// whether or not it was turned on here.
			if (MustStopMovement && TargetEnemy != null &&
				TargetEnemy.EnemyConfig != null && TargetEnemy.EnemyConfig.Type != EnemyController.ENEMY_TYPE_OBJECTIVE &&
				TargetEnemy.EnemyConfig.Type != EnemyController.ENEMY_TYPE_SPECIAL)
			{
				((Ben10GameCharacter)PlayerController.CurrentCharacter).ActiveDropAttackEffect(true);
			}

            // The countdown is reset on every start, so re-entering the state gives a full attack
            // time.
            CurrentAttackTime = GetAttackTime();
			EnableCameraShake();
		}

		protected virtual void EnableCameraShake()
		{
			// Requires Camera.main to exist and to carry a CameraShake component.
			GameObject camera = Camera.main.gameObject;
			CameraShake cShake = camera.GetComponent<CameraShake>();
			cShake.enabled = true;
		}

		/// <summary>
		/// Operaciones realizadas al finalizar el estado.
		/// Inicializar los datos del estado.
		/// </summary>
		protected override void FinishActions()
		{
			base.FinishActions();

			if (PlayerController.CurrentCharacter != null)
			{
				PlayerController.CurrentCharacter.ActivateAttackEffects(ChangeLaneDirection.NONE, false);
			}

			TargetEnemy = null;
		}

        public override void OnHitModuleObject(CollisionData collisionData)
        {
            base.OnHitModuleObject(collisionData);
        }

		public override void FinishState()
		{
			if (MustStopMovement)
			{
				((Ben10GameCharacter)PlayerController.CurrentCharacter).ActiveDropAttackEffect(false);
			}

			base.FinishState();
		}
		
		protected virtual void Update()
		{
			if (IsStarted && !IsFinished && !IsPaused)
			{
				// Countdown per frame. For example, 0.5 s at 60 fps ends after about 30 frames.
				CurrentAttackTime -= Time.deltaTime;

				float time = Time.deltaTime;
				// Forward step is RunSpeed × deltaTime, e.g. 10 × 0.02 = 0.2 units. The fixed
				// −0.05 on y is applied every frame whether or not movement is stopped.
				float moveSpeed = PlayerController.Config.MoveConfig.RunSpeed * time;
				if (MustStopMovement)
				{
					PlayerController.CharacterController.Move(new Vector3(0f, -0.05f, 0f));
				}
				else
				{
					PlayerController.CharacterController.Move(new Vector3(0f, -0.05f, moveSpeed));
				}					
				
				if (CurrentAttackTime <= 0)
				{
					// IsStarted is cleared first so the guard above stops any further countdown or
					// movement.
					IsStarted = false;

					ApplyTransitionOnFinish();
				}
			}
		}
	
        public float GetAttackTime() 
        {
            // The first tweak entry whose AlienId equals the current character's Id and whose
            // Parameter is "AttackTime" wins. Otherwise the result is AttackTime.
            float result = AttackTime;

			if (StateConfig != null)
			{
				Ben10PlayerStateConfig ben10StateConfig = ((Ben10PlayerStateConfig)StateConfig);
                if (ben10StateConfig != null && ben10StateConfig.TweakConfigParameters != null)
                {
                    List<TweakConfigState> tweaked = ben10StateConfig.TweakConfigParameters;
                    if (tweaked.Count > 0)
                    {
                        foreach (TweakConfigState state in tweaked)
                        {
							if (state.AlienId == Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter.Id)
                            {
                                if (state.Parameter == "AttackTime")
                                {
                                    result = state.Value;
                                    break;
                                }
                            }
                        }
                    }
				}
			}
                       
            return result;
        }
	}
}
