/*
 * Keeps one skin entry's id and avatar and initialises that avatar when it is assigned; selecting
 * or changing a skin does nothing here.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class UIBenSkinController : UIBaseController
	{
		public string SkinId;

		public UIBenSkinAvatar Avatar;

		public override void InitControllers(bool forceLoad = false)
		{
			if(Avatar != null)
			{
				Avatar.Init(forceLoad);
			}

		}

		public void SelectSkin()
		{
			
		}
		
		protected virtual void ChangePlayerSkin(string skinId)
		{
				
		}
	}
}
