/*
 * Raises the player straight up in Update until its height is JumpHeight above where StartActions
 * found it, then switches to Fall. The lane, jump, roll, tap, floor-hit and object-hit callbacks
 * are empty, so nothing interrupts the climb.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix{
	public class Ben10SuperJumpPlayerState : Ben10PlayerState
	{
		public float JumpHeight;

		protected float Speed;
		protected float ActualHeight;

		public Ben10SuperJumpPlayerState() : base()
		{
		}

		public override void OnChangeLane(ChangeLaneDirection _direction)
		{
			
		}
		public override void OnJump()
		{
			
		}

		public override void OnRoll()
		{
			
		}
		public override void OnTap()
		{
			
		}

		public override void OnHitFloor(CollisionData collisionData)
		{
			
		}

		public override void OnHitModuleObject(CollisionData data)
		{
			
		}

		protected override void StartActions()
		{
			base.StartActions();
			// The climb rate is twice the move speed; for example, MoveSpeed 10 gives 20 units per
			// second.
			Speed = PlayerController.Config.MoveConfig.MoveSpeed*2.0f;
			ActualHeight = PlayerController.gameObject.transform.position.y;
		}

		public override void FinishState()
		{
			base.FinishState();
		}

		public virtual void Update()
		{
			if(!IsPaused)
			{
				float delta = Time.deltaTime*Speed;
				if(PlayerController.transform.position.y >= (ActualHeight + JumpHeight))
				{
					if(!IsPaused)
					{
						ChangeState((int)Ben10PlayerStateEnum.Fall, true);
					}
				}
				else
				{
					// Position is set directly: each frame lifts the player by delta and adds a
					// fixed 0.1 in z, so forward drift depends on frame rate.
					PlayerController.transform.position += new Vector3(0, delta, 0.1f);
				}
			}
		}
	}
}
