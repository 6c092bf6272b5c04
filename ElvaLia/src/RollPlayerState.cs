/*
 * Rolls the player forward a fixed distance with a halved capsule, then applies the queued
 * transition. Speed is the shared current speed, or the configured run speed if that is zero.
 * Update adds distance each frame until RollDistance is passed. Jump and roll input switch state
 * at once, and floor and run collisions are ignored.
 */
using UnityEngine;

namespace ElvaLia
{
    public class RollPlayerState : PlayerState
    {
        protected float RollSpeed;
        protected float MaxRollDistance;
        protected ControllerConfig Config;

        protected float OffsetBeforeNotify;

        #region Variables Estado
        protected float CurrentDistance;
        #endregion

        public RollPlayerState():
            base()
        {
            
        }

        /// Funciones eventos de teclado
        public override void OnJump()
        {
            ChangeState((int)Eltanix.Ben10PlayerStateEnum.Jump);
        }

        public override void OnRoll()
        {
            ChangeState((int)Eltanix.Ben10PlayerStateEnum.Roll);
        }
        
        protected override void OnCollisionActionRun(CollisionData data)
        {}

        public override void OnHitFloor(CollisionData collisionData)
        {}

        #region State Methods
        /// Métodos del estado.
        protected override void StartActions()
        {
            base.StartActions();
            /// Estados a los que puedes cambiar mientras estás con este estado
            if (PlayerController != null)
            {
                CurrentDistance = 0;

                // Centre at the origin and half height for the low pose; FinishActions restores
                // the configured values.
                SetCharacterController(Vector3.zero, PlayerController.CharacterController.height / 2);

                RollSpeed = PlayerController.Data.CurrentSpeed == 0 ? PlayerController.Config.MoveConfig.RunSpeed : PlayerController.Data.CurrentSpeed;

                MaxRollDistance = PlayerController.Config.RollConfig.RollDistance;
            }
        }

        protected override void FinishActions()
        {
            // Restored before base.FinishActions runs.
            SetCharacterController(PlayerController.Config.CharacterControllerConfig.Center, PlayerController.Config.CharacterControllerConfig.Height);
            base.FinishActions();
        }

        protected virtual void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    float deltaTimeStep = Time.deltaTime * RollSpeed;

                    CurrentDistance += deltaTimeStep;

                    // RollDistance 5 at speed 10 ends after about 0.5 s.
                    if(CurrentDistance > MaxRollDistance)
                    {
                        IsStarted = false;
                        ApplyTransitionOnFinish();
                    }else
                    {
                        // A fixed 0.05 downward step each frame keeps the controller moving toward
                        // the floor while it rolls.
                        PlayerController.CharacterController.Move(new Vector3(0, -0.05f, deltaTimeStep));
                    }
                    

                }
            }
        }
        #endregion

        protected virtual void SetCharacterController(Vector3 center, float height)
        {
            PlayerController.CharacterController.center = center;
            PlayerController.CharacterController.height = height;
        }
    }
}
