/*
 * Sets the transformation recharge time to NewRechargeTime, which defaults to 20 and can be
 * changed per instance.
 */
using UnityEngine;

namespace Eltanix
{
	public class SpecialActionsInitLevel015:SpecialActions
	{
		public float NewRechargeTime = 20.0f;
		
		public SpecialActionsInitLevel015()
		{
			
		}
		
		public override void  StartLevelAction ()
		{
			TransformationManager transformationManager = Ben10GameManager.Instance.TransformationManager;
			// Without a transformation manager the recharge time is left unchanged.
			if(transformationManager!=null)
			{
				transformationManager.SetRechargeTime(NewRechargeTime);
			}
		}
	}
}
