using UnityEngine;

namespace ElvaLia
{
    /// <summary>
    /// Falls at a constant FastFallVelocity until something ends the state. There is no timer here.
    /// </summary>
    public class FastFallPlayerState : FallPlayerState
    {
        protected float FastFallSpeed;

        public FastFallPlayerState():
            base()
        {
            
        }

        #region State Methods
        /// Métodos del estado.
        protected override void StartActions()
        {
            // The base start also loads the fall-curve settings and may queue FASTFALL. That
            // default is skipped only because TransitionOnFinish is already set by then.
            base.StartActions();
            /// Estados a los que puedes cambiar mientras estás con este estado
            if (PlayerController != null)
            {
                CurrentTime = 0;
                LastHeight = 0;
                FastFallSpeed = PlayerController.Config.FallConfig.FastFallVelocity;
               
                if (TransitionOnFinish == (int)Eltanix.Ben10PlayerStateEnum.None)
                {
                    TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Run;
                }
            }
        }

        protected override void FinishActions()
        {
            base.FinishActions();
            /// Métodos al salir del estado
            
        }

        /// <summary>
        /// Replaces the curve-based fall. Example: with a FastFallVelocity of 20 the player drops
        /// 20 units per second.
        /// </summary>
        protected override void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    /// Realmente se mueve en el Update, no en el FixedUpdate. Se pone en el FixedUpdate para movimientos realistas (que no fluctue la velocidad a lo largo de un segundo).

                    float deltaTimeStep = Time.deltaTime;
                    float deltaYFinal = deltaTimeStep * FastFallSpeed;
                    float deltaZFinal = deltaTimeStep * PlayerController.Data.CurrentSpeed;
                    
                    PlayerController.CharacterController.Move(new Vector3(0, -deltaYFinal, deltaZFinal));
                }
            }
        }
        #endregion
    }
}
