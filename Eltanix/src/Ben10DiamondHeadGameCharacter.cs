/*
 * Diamondhead's character passes Unity's animator IK pass on to its special skill when
 * UseIkAnimations is on.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class Ben10DiamondHeadGameCharacter : Ben10GameCharacter 
	{
		public bool UseIkAnimations = false;

		protected virtual void OnAnimatorIK ()
		{
			if(UseIkAnimations){
				
				((ShootTimeCharacterSkill)SpecialSkill).AnimatorIK();
			}
		}

		public override void DoSpecialSkill ()
		{
			base.DoSpecialSkill ();
		}
	}
}
