/*
 * Shoot state entered from running by a tap. On start it fires the current character's special
 * skill, then keeps moving forward for DefendingTime seconds and leaves through
 * ApplyTransitionOnFinish. Jump and roll input during the shot only record which state comes next,
 * while taps and hurt collisions are ignored.
 */
using UnityEngine;
using ElvaLia;
namespace Eltanix
{
	public class Ben10ShootPlayerState: Ben10RunPlayerState
	{
		public float ShootTime = 0.5f;
		/// <summary>
		/// Cleared in StartActions when the current character's tweak entry sets ShootSpeed to 0;
		/// nothing here sets it back to true.
		/// </summary>
		protected bool shouldModifySpeed = true;

		public override void OnJump ()
		{
            TransitionOnFinish = (int)Ben10PlayerStateEnum.Jump;			
		}

		public override void OnRoll ()
		{
			TransitionOnFinish = (int)Ben10PlayerStateEnum.Roll;
		}

		public override void OnTap(){
		}
		
		protected override void OnCollisionActionHurt(CollisionData data) {
		}

		protected override void StartActions ()
		{
			base.StartActions();

			// Check if shoot should modify player speed.
			if(StateConfig != null && StateConfig.GetType() == typeof(Ben10PlayerStateConfig) && (StateConfig as Ben10PlayerStateConfig).TweakConfigParameters != null)
			{
				// The GetType equality above matches Ben10PlayerStateConfig itself only, not its
				// subclasses.
				var tweakParameters = (StateConfig as Ben10PlayerStateConfig).TweakConfigParameters;
				if(tweakParameters.Count > 0)
				{
					foreach(TweakConfigState par in tweakParameters)
					{
						if(par.AlienId == Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter.Id && par.Parameter == "ShootSpeed" && par.Value == 0f)
						{
							shouldModifySpeed = false;
						}
					}
				}
			}

			PlayerController.CurrentCharacter.DoSpecialSkill();

			// Replaces the 0.5 default, so the shot lasts DefendingTime seconds.
			ShootTime = PlayerController.Config.DefenseConfig.DefendingTime;

			if(PlayerController.CurrentCharacter.Id.Equals("OverFlow"))
			{
				(PlayerController.CurrentCharacter as Ben10OverFlowGameCharacter).PlayWaterEffect(0.1f);
			}
		}

		protected override void FinishActions ()
		{
			base.FinishActions();
		}

		protected override void Update ()
		{
			if(IsStarted && !IsFinished && !IsPaused)
			{
				// With the flag cleared, the run movement with lane steering is reused; otherwise
				// the player moves straight ahead with a fixed −0.05 drop and no x correction.
				if(!shouldModifySpeed)
				{
					base.Update();
				}
				else
				{
					float deltaTime = Time.deltaTime;
					float acceleration = deltaTime * Acceleration;
					CurrentSpeed = CurrentSpeed + acceleration;
					if(CurrentSpeed > MaxSpeed) 
					{
						CurrentSpeed = MaxSpeed;
					}
					float deltaSpeed = deltaTime * CurrentSpeed;
					PlayerController.CharacterController.Move(new Vector3(0,-0.05f,deltaSpeed));
				}
				ShootTime -= Time.deltaTime;
				
				if(ShootTime <= 0)
				{
					IsStarted = false;
					// Moves to whatever TransitionOnFinish holds, for example Jump or Roll if that
					// input arrived during the shot.
					ApplyTransitionOnFinish();
				}
			}
		}
	}
}
