/*
 * Holds the player in place while leaving the Rustbucket, ignoring all lane, jump, roll and tap
 * input. While the component is enabled it listens for the level generator finishing, which starts
 * a turn; LateUpdate then rotates the controller toward RotationToRun each frame and, once close
 * enough, snaps to it and changes to Run. FinishActions reapplies the current character's ambient
 * color.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    public class Ben10LeaveRustbucketPlayerState : Ben10PlayerState
    {
        /// <summary>
        /// Euler angles, in degrees, of the facing the player turns to before running.
        /// </summary>
        public Vector3 RotationToRun = Vector3.zero;

        protected Rustbucket Rustbucket;
        protected bool IsTurningToLookAtDoor;
        protected Ben10MenuGameMode CurrentGameMode;
        protected TransformationManager TransformationManager;
        protected Vector3 PositionToLookAt;

        /// <summary>
        /// Paired with OnDisable so the handler is only registered while the component is enabled.
        /// </summary>
        protected virtual void OnEnable()
        {
            ModuleGenerator.OnLevelInitFinished += HandleOnLevelInitFinished;
        }

        protected virtual void OnDisable()
        {
            ModuleGenerator.OnLevelInitFinished -= HandleOnLevelInitFinished;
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

        protected override void StartActions()
        {            
            base.StartActions();

            // Reset on entry so a turn only begins once the level-init event arrives.
            IsTurningToLookAtDoor = false;
            Rustbucket = FindObjectOfType<Rustbucket>();
        }

        protected override void FinishActions ()
        {
            ((Ben10GameCharacter)Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter).ApplyAmbientColor();

            base.FinishActions();
        }

        protected virtual void LateUpdate()
        {
            if (IsTurningToLookAtDoor)
            {
                var desiredRotation = Quaternion.Euler(RotationToRun);

                // Moves a fraction deltaTime*10 of the way each frame; at 60 frames per second
                // that is about a sixth of the remaining angle.
                PlayerController.transform.rotation = Quaternion.Slerp(PlayerController.transform.rotation, desiredRotation, Time.deltaTime * 10);

                // Within 5 degrees the rotation is snapped exactly and the flag cleared, so Run is
                // requested once.
                if (Quaternion.Angle(PlayerController.transform.rotation, desiredRotation) < 5)
                {
                    IsTurningToLookAtDoor = false;
                    PlayerController.transform.rotation = desiredRotation;
                    PlayerController.ChangeState((int)Ben10PlayerStateEnum.Run);
                }
            }
        }

        protected virtual void HandleOnLevelInitFinished(LevelData levelData)
        {
            TurnToLookAtDoor();
        }

        protected virtual void TurnToLookAtDoor()
        {
            IsTurningToLookAtDoor = true;
        }
    }
}
