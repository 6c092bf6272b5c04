/*
 * Hides the Omnitrix on the gameplay HUD and stops the player controller from listening to events
 * when the level starts.
 */
using UnityEngine;

namespace Eltanix
{
	public class SpecialActionsInitLevel001:SpecialActions
	{
		public UIHUDGameplay Hud;
		public string OmnitrixHUDName="UI_GameHUD";

		public SpecialActionsInitLevel001()
		{
			
		}
		
		public override void  StartLevelAction ()
		{
			// If no HUD was assigned, the current game mode's HUD is used; the as cast leaves Hud
			// null when the types differ.
			if(Hud==null)
			{
				Hud=Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay as UIHUDGameplay;
			}
			if(Hud!=null)
			{
				Hud.HideOmnitrix(true,true,false);
			}
			Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.DisableListenEvent();
		}
	}
}
