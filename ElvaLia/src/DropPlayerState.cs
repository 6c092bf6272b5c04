using UnityEngine;

namespace ElvaLia
{
    /// <summary>
    /// Drops straight down fast. Inputs only queue the next state, which is applied when the floor
    /// is hit.
    /// </summary>
    public class DropPlayerState : PlayerState
    {
        protected float DropSpeed;

        public DropPlayerState():
            base()
        {
            
        }

        #region Events
        /// Funciones eventos de teclado
        public override void OnJump()
        {
            TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Jump; 
        }

        public override void OnRoll()
        {
            TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Roll;
            
        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (_direction == ChangeLaneDirection.Left){
                TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.ChangeLaneLeft;
            }else{
                TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.ChangeLaneRight;
            }
        }

        public override void OnHitFloor(CollisionData collisionData)
        {
            // The queued transition fires only on floor contact. It is ROLL unless an input
            // replaced it.
            ApplyTransitionOnFinish();
        }
        #endregion

        #region State Methods
        /// Métodos del estado.
        protected override void StartActions()
        {
            base.StartActions();
            /// Estados a los que puedes cambiar mientras estás con este estado
            if (PlayerController != null)
            {
                DropSpeed = PlayerController.Config.DropConfig.DropVelocity;

                if (TransitionOnFinish == (int)Eltanix.Ben10PlayerStateEnum.None)
                {
                    // With no input queued, landing turns into a roll.
                    TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Roll;
                }
            }
        }

        protected override void FinishActions()
        {
            base.FinishActions();
             /// Métodos al salir del estado
            
        }

        protected virtual void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    /// Realmente se mueve en el Update, no en el FixedUpdate. Se pone en el FixedUpdate para movimientos realistas (que no fluctue la velocidad a lo largo de un segundo).

                    float deltaTimeStep = Time.deltaTime;
                    float deltaYFinal = deltaTimeStep * DropSpeed;
                    float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;
                    
                    // Forward motion is halved while dropping. Example: at a speed of 10 the
                    // player covers 5 units per second in z.
                    PlayerController.CharacterController.Move(new Vector3(0, -deltaYFinal, deltaZFinal / 2));
                }
            }
        }
        #endregion
    }
}
