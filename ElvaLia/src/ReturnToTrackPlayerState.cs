/*
 * Lane change back to the track after a side collision. Jump, roll and lane input only queue the
 * state to enter once the move ends.
 */
using UnityEngine;

namespace ElvaLia
{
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
            TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Jump;
        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (_direction == ChangeLaneDirection.Left)
            {
                TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.ChangeLaneLeft;
            }
            else
            {
                TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.ChangeLaneRight;
            }
        }

        public override void OnRoll()
        {
            TransitionOnFinish = (int)Eltanix.Ben10PlayerStateEnum.Roll;
        }

        /// <summary>
        /// Left empty so that another side-return hit during the move cannot start a second return.
        /// </summary>
        protected override void OnCollisionActionReturn(CollisionData data)
        {
        }
        #endregion
	}
}
