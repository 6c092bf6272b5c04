/*
 * Drives the rolling state. Each physics step it checks for ground and switches to Fall when none
 * is found. Lane, jump and roll input can turn into attack states when an enemy is detected
 * nearby. Ground detection joins the CharacterController collision flags with a downward ray test
 * in IsMinSlopeToFall. OnJump and OnRoll can only attack after StartActions has run, because that
 * is where they get their enemy detector.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;
namespace Eltanix
{	
	public class Ben10RollPlayerState: RollPlayerState
	{
		/// <summary>
		/// Stays null until StartActions assigns it, and OnJump and OnRoll skip their attack checks
		/// while it is null.
		/// </summary>
		protected Ben10EnemyDetector EnemyDetector;
		public float VerticalMovement = -0.3f;
		protected float CurrentVerticalMovement = -0.3f;
		public Ben10RollPlayerState() : base()
		{

		}
		public virtual void FixedUpdate()
		{
			if ( IsStarted  && !IsFinished && !IsPaused && null != PlayerController)		
			{
				
				// Equality with Below holds only when no other collision flag is set, so a
				// side-and-below contact is left to the ray check; the player is grounded if
				// either test finds floor.
				bool isGrounded = PlayerController.CharacterController.collisionFlags == CollisionFlags.Below || !IsMinSlopeToFall();
				PlayerController.Data.TouchingFloor = isGrounded;
				
				if (!isGrounded) 
				{
					// Clearing IsStarted first keeps this state from acting again before Fall
					// takes over; unlike running, there is no grace delay before falling.
					IsStarted = false;
					ChangeState((int)Ben10PlayerStateEnum.Fall,true);
				}				
				CurrentVerticalMovement = VerticalMovement;			
			}
		}

		/// <summary>
		/// With MoveAttack on, a swipe toward a side that has an enemy in front of it becomes a
		/// side attack: every DestructibleObject found there with "Enemy" is queued for destruction
		/// before LeftAttack or RightAttack starts. With no such enemy, or with MoveAttack off, the
		/// base lane change runs. If CanChangeLane refuses, nothing happens at all.
		/// </summary>
		public override void OnChangeLane (ChangeLaneDirection _direction)
		{
			if ( null != PlayerController && PlayerController.CanChangeLane(_direction,false))			
			{
				if(PlayerController.Config.AttackConfig.MoveAttack)
				{
					if(_direction == ChangeLaneDirection.Left)
					{
						if(PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.FrontLeft) != null)
						{
							List<DestructibleObject> Enemies = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FrontLeft,"Enemy");
							PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(Enemies);
							ChangeState((int)Ben10PlayerStateEnum.LeftAttack,true);
						}
						else
						{
							base.OnChangeLane(_direction);
						}
					}
					else if(_direction == ChangeLaneDirection.Right)
					{
						if(PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.FrontRight) != null)
						{
							List<DestructibleObject> Enemies = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FrontRight,"Enemy");
							PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(Enemies);
							ChangeState((int)Ben10PlayerStateEnum.RightAttack,true);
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
		public override void OnJump ()
		{
			// base.OnJump below runs in every case, even after UpAttack has been requested here.
			if(null != EnemyDetector && PlayerController.Config.AttackConfig.JumpAttack)
			{
				if(PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Down))
				{                
					ChangeState((int)Ben10PlayerStateEnum.UpAttack,true);
				}
			}
			base.OnJump ();						
		}
		public override void OnRoll ()
		{
			if(null != EnemyDetector && PlayerController.Config.AttackConfig.RollAttack)
			{
				if(PlayerController.Config.AttackConfig.RollAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.Front))
				{                
					ChangeState((int)Ben10PlayerStateEnum.FrontAttack,true);
				}
			}
            // Set whether or not FrontAttack was chosen, recording Roll as the state to move to
            // when this one finishes.
            TransitionOnFinish = (int)Ben10PlayerStateEnum.Roll;
		}
		public override void OnTap ()
		{
			if(PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
			{
			}
		}
		protected override void StartActions ()
		{
			if(null != PlayerController as Ben10PlayerController)
			{
				(PlayerController as Ben10PlayerController).EnableShadow(true);				
			}			
			CurrentVerticalMovement = VerticalMovement;
			base.StartActions ();
			if(null != SFX && PlayerController.Config.ControllerId.Equals("DefaultController"))
			{
				GameManager.Instance.SoundManager.PlaySound(SFX);	
			}
			// Assigned after base.StartActions; OnJump and OnRoll read this cached detector.
			EnemyDetector = (PlayerController as Ben10PlayerController).GetEnemyDetector();
		}
		/// <summary>
		/// Returns false when floor is found below and true when it is not. It casts a ray down
		/// from the current character, MinSlopeToFall long, and keeps the ModuleObject hit nearest
		/// to this transform. That object counts only if it has a CollisionConfig, and a hit point
		/// of exactly Vector3.zero is treated as no hit.
		/// </summary>
		protected virtual bool IsMinSlopeToFall()
		{
			bool res = true;
			Vector3 position = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter.transform.position;
			RaycastHit[] raycasts = Physics.RaycastAll(position, Vector3.down, Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.MinSlopeToFall);			
			if(null != raycasts && raycasts.Length > 0)
			{
				float minDistance = float.MaxValue;								
				ModuleObject objHitP = null;
				Vector3 pointHit = Vector3.zero;
				for(int i=0,l=raycasts.Length;i<l;i++)
				{
					RaycastHit rayHit = raycasts[i];
					ModuleObject obj = GameObjectUtils.GetComponentInHierarchy<ModuleObject>(rayHit.collider.gameObject);
					if(null != obj)
					{
						// Measured from this component's transform rather than the ray origin, so
						// the nearest hit is judged from where the state sits.
						float distance = Vector3.Distance(rayHit.point,this.transform.position);
						if(distance < minDistance)
						{
							minDistance = distance;
							objHitP = obj;
							pointHit = rayHit.point;
						}
					}
				}			
				
				if(null != objHitP && pointHit != Vector3.zero && null != objHitP.CollisionConfig)
				{
					// Any ModuleObject hit inside the ray length counts as ground, except a
					// trigger or a danger.
					if(objHitP.Config.ObjectType != ModuleObjectConfig.TRIGGER && objHitP.Config.ObjectType != ModuleObjectConfig.DANGER)
					{
						res = false;
					}
				}
			}			
			return res;
		}
	}
}
