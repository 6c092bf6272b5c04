/*
 * Ends this level by playing CinematicId and then moving on to NextLevelId when that level is set
 * and unlocked.
 */
namespace Eltanix
{
	public class SpecialActionsFinishLevel060:SpecialActions
	{
		public string NextLevelId;
		public string CinematicId="UI_Cinematic_03";

		public bool MustShowExperienceScreen;
		public bool MustGoToNextLevel;
		
		
		public SpecialActionsFinishLevel060()
		{
			
		}
		
		public override void  FinishLevelAction ()
		{
			// Both conditions must hold; an empty or locked next level takes the restart branch
			// instead.
			if(!string.IsNullOrEmpty(NextLevelId)&&!Ben10GameManager.Instance.Ben10LevelManager.IsLevelLocked(NextLevelId))
			{
				Ben10StoryGameMode.ShowStoryScene(CinematicId,Ben10GameModeType.Gameplay,NextLevelId);
			}
			else
			{
				// Restarts the game in gameplay mode with the JustPlayAsBen popup, passing both
				// enum values as ints.
				Ben10GameManager.Instance.RestartGameWithParameters(
					(int)Ben10GameModeType.Gameplay,(int)Ben10PopUpManager.PopUpType.JustPlayAsBen);
			}
		}
	}
}
