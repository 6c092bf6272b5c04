/*
 * Stops player event listening and sets the transformation recharge time to 10 for this level.
 */
using UnityEngine;

namespace Eltanix
{
	public class SpecialActionsInitLevel010:SpecialActions
	{
		public SpecialActionsInitLevel010()
		{
			
		}
		
		public override void  StartLevelAction ()
		{
			Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.DisableListenEvent();
			Ben10GameManager.Instance.TransformationManager.SetRechargeTime(10.0f);
		}
	}
}
