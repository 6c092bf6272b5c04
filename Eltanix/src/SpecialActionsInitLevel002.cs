/*
 * Starts the level with the player already transformed into AlienToTansform.
 */
using System;
using System.Collections.Generic;

namespace Eltanix
{
	public class SpecialActionsInitLevel002:SpecialActions
	{
		public string AlienToTansform;
		public float AditionalTransformationTime;
		
		public SpecialActionsInitLevel002()
		{
			
		}
		
		public override void  StartLevelAction ()
		{
			TransformationManager transformationManager = Ben10GameManager.Instance.TransformationManager;
			// Shows the gameplay HUD first when it does not exist yet, so that the HUD container
			// searched for below can be found.
			if(Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay==null)
			{
				Ben10GameManager.Instance.CurrentGameplayGameMode.ShowGameplayHUD();
			}
			// When there is no transformation manager or the alien name is empty, the level starts
			// untransformed and player events stay enabled.
			if(transformationManager!=null&&!string.IsNullOrEmpty(AlienToTansform))
			{
				// The team is set before the container Init and StartTransformed calls, with the
				// chosen alien first followed by two fixed names.
				transformationManager.CharactersTeam=new List<string>{AlienToTansform,"FourArms","DiamondHead"}; 
				UIHUDTransformContainerController alienContainer=UnityEngine.Object.FindObjectOfType<UIHUDTransformContainerController>();
				if(alienContainer!=null)
				{
					alienContainer.Init(transformationManager,true);
				}
				transformationManager.StartTransformed(AlienToTansform);
				transformationManager.SetCurrentTransformationTime(AditionalTransformationTime);
				transformationManager.SetOptions(TransformationContainerOptions.ShowCenter,true,false);
				Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.DisableListenEvent();

			}
		}
	}
}
