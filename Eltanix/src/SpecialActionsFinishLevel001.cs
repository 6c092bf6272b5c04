/*
 * Ends the first level by playing its cinematic and then loading NextLevelId in gameplay mode.
 * When NextLevelId is null or empty, nothing happens.
 */
using com.amazon.device.iap.cpt;
using UnityEngine;

namespace Eltanix
{
	public class SpecialActionsFinishLevel001:SpecialActions
	{
		public string NextLevelId;
		public string CinematicId="UI_Cinematic_01";
		public bool MustShowExperienceScreen;
		public bool MustGoToNextLevel;

		public SpecialActionsFinishLevel001()
		{

		}

		public override void  FinishLevelAction ()
		{
			if(!string.IsNullOrEmpty(NextLevelId))
			{
				// The story scene is told which mode and level follow the cinematic.
				Ben10StoryGameMode.ShowStoryScene(CinematicId,Ben10GameModeType.Gameplay,NextLevelId);

			}
		}
	}
}
