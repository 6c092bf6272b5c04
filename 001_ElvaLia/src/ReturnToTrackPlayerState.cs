using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Lane change back after a wall bounce. Inputs are queued for when it ends, and further wall
	/// hits are ignored so there is no bounce loop.
	/// </summary>
	public class ReturnToTrackPlayerState : ChangeLanePlayerState
	{
		public ReturnToTrackPlayerState():			
            base()
		{
            
		}

        #region Events
        /// Funciones eventos de teclado
        public override void OnJump()
        {
            TransitionOnFinish = ePlayerStates.JUMP;
        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (_direction == ChangeLaneDirection.Left)
            {
                TransitionOnFinish = ePlayerStates.CHANGELANELEFT;
            }
            else
            {
                TransitionOnFinish = ePlayerStates.CHANGELANERIGHT;
            }
        }

        public override void OnRoll()
        {
            TransitionOnFinish = ePlayerStates.ROLL;
        }

        /// <summary>
        /// Left empty on purpose, so a wall contact during the return cannot start another return.
        /// </summary>
        protected override void OnCollisionActionReturn(CollisionData data)
        {
        }
        #endregion
	}
}
