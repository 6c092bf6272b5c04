/*
 * Skin selection window that initialises its coin display and each assigned skin entry; quitting
 * first reverts the skin through an overridable hook, which does nothing here, then closes the
 * pop-up.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class UIBenSkinsController : UIWindowController
	{
		public UICoinsController CoinsController;
		public List<UIBenSkinController> Skins;

		public override void InitControllers(bool forceLoad = false)
		{
			if(CoinsController != null)
			{
				CoinsController.Init(forceLoad);
			}

			if(Skins != null && Skins.Count>0)
			{
				foreach(UIBenSkinController skin in  Skins)
				{
					if(skin!= null)
					{
						skin.Init(forceLoad);
					}
				}
			}
		}


		public virtual void Quit()
		{
			ReturnToPreviousSkin();
			ClosePopUp(false);
		}
		
		protected virtual void ReturnToPreviousSkin()
		{
			
		}
	}
}
