/*
 * XLR8 reacts to a side gate by changing lane away from it. The move happens only if the
 * controller allows it and the player isn't already changing lane.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix 
{
	public class Ben10XLR8GameCharacter : Ben10GameCharacter 
	{
		public override void CollisionWithGate(GateModuleObject gate) 
		{
			// Example: a Left gate gives Right, a Right gate gives Left, and any other position
			// gives None.
			ChangeLaneDirection direction = gate.GatePosition == GatePosition.Left ? ChangeLaneDirection.Right 
				: (gate.GatePosition == GatePosition.Right ? ChangeLaneDirection.Left : ChangeLaneDirection.None);

			Ben10PlayerController playerController = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController;

			if(playerController != null && playerController.CanChangeLane(direction, true))
			{
				PlayerState currentState = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ActiveStates[0];

				if(currentState.Id != (int)Ben10PlayerStateEnum.ChangeLaneLeft && currentState.Id != (int)Ben10PlayerStateEnum.ChangeLaneRight)
				{
					// The lane sent here comes from the gate again: only a Right gate gives Left,
					// and every other gate gives Right.
					if(gate.GatePosition == GatePosition.Right)
					{
						playerController.ActiveStates[0].OnChangeLane(ChangeLaneDirection.Left);
					}
					else
					{
						playerController.ActiveStates[0].OnChangeLane(ChangeLaneDirection.Right);
					}
				}
			}
		}
	}
}
