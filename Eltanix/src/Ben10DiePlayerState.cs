/*
 * Drives the player's death: it ends any active transformation, hides the shadow and step effects,
 * and freezes the camera follow. It then waits briefly and sinks the player until a floor is hit.
 * NotificateDie disables the CharacterController, shows a continue or level-lost popup based on
 * remaining lives, and raises OnPlayerDied, while FinishActions gives the camera back to its
 * follow scripts.
 */
using UnityEngine;
using ElvaLia;
using System;

namespace Eltanix
{
	public class Ben10DiePlayerState : DieState
	{
		/// <summary>
		/// Static, so subscribers hear every player death whichever state instance raises it.
		/// </summary>
		public static event Action OnPlayerDied;

		protected bool IsFalling = false;

		/// <summary>
		/// The death starts in the waiting phase, and CurrentTimeFromStart counts seconds up to
		/// TimeToStartFalling.
		/// </summary>
		protected bool IsWaitingToFall = false;
		protected float CurrentTimeFromStart = 0.0f;

		public float DieFallSpeed = 8.0f;
		public float TimeToStartFalling = 0.5f;
		public float FloorYOffset = 0.7f;

		protected override void NotificateDie()
		{
			// With the CharacterController disabled, Update skips all of its work from here on.
			PlayerController.gameObject.GetComponent<CharacterController>().enabled = false;

			float playerLives = Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives;
			// With 1 life left the player is offered a continue, and with 0 or fewer the
			// level-lost popup appears.
			if (playerLives > 0)
			{
				Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.ContinueGame, false);
			}
			else
			{
				Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.LevelLost, false);
			}

			if (OnPlayerDied != null)
			{
				OnPlayerDied();
			}
		}

		public override void StartState()
		{
			if (Ben10GameManager.Instance.TransformationManager.IsTransfromed)
			{
				Ben10GameManager.Instance.TransformationManager.TransformationTimeEnds();
			}
			base.StartState();
		}

		protected override void StartActions()
		{
			if (PlayerController as Ben10PlayerController != null)
			{
				(PlayerController as Ben10PlayerController).EnableShadow(false);

				if ((PlayerController as Ben10PlayerController).StepsEffect != null)
				{
					(PlayerController as Ben10PlayerController).StepsEffect.Stop();
					(PlayerController as Ben10PlayerController).StepsEffect.gameObject.SetActive(false);
				}
			}

			base.StartActions();

			CurrentTimeFromStart = 0.0f;
			IsFalling = false;
			IsWaitingToFall = true;

			// Stops the camera from tracking the sinking player; FinishActions turns it back on
			// and restores its position.
			Camera.main.GetComponent<FollowTarget>().enabled = false;
		}

		protected override void FinishActions()
		{
			base.FinishActions();

			Camera.main.GetComponent<FollowTarget>().enabled = true;
			Camera.main.GetComponent<Ben10FollowTarget>().OnMoveCamera(true, 0.0f);
			Camera.main.GetComponent<Ben10FollowTarget>().RestorePosition();
		}

		public override void OnHitFloor(CollisionData collisionData)
		{
			base.OnHitFloor(collisionData);

			IsFalling = false;

			// Only Y snaps onto the floor: with the default FloorYOffset, a floor object at y 2
			// puts the player at 2.7.
			PlayerController.transform.position = new Vector3(PlayerController.transform.position.x, collisionData.ModuleObject.transform.position.y + FloorYOffset, PlayerController.transform.position.z);
		}

		protected override void Update()
		{
			if (PlayerController.gameObject.GetComponent<CharacterController>().enabled)
			{
				base.Update();

				if (IsStarted && !IsFinished)
				{
					float deltaTime = Time.deltaTime;

					if (IsFalling)
					{
						// With the default DieFallSpeed of 8 and a 60 fps frame of about 0.0167 s,
						// the player sinks about 0.13 units per frame.
						PlayerController.CharacterController.Move(Vector3.down * Time.deltaTime * DieFallSpeed);
					}
					else if (IsWaitingToFall)
					{
						CurrentTimeFromStart += deltaTime;
						// With the default 0.5 s delay, falling starts around the thirtieth frame
						// at 60 fps.
						if (CurrentTimeFromStart >= TimeToStartFalling)
						{
							IsWaitingToFall = false;
							IsFalling = true;
						}
					}
				}
			}
		}
	}
}
