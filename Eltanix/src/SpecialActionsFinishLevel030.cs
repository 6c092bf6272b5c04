/*
 * Ends this level by playing CinematicId and then loading NextLevelId in gameplay mode. When
 * NextLevelId is null or empty, nothing happens.
 */
namespace Eltanix
{
	public class SpecialActionsFinishLevel030:SpecialActions
	{
		public string NextLevelId;
		public string CinematicId="UI_Cinematic_02";

		public bool MustShowExperienceScreen;
		public bool MustGoToNextLevel;
		
		public SpecialActionsFinishLevel030()
		{
			
		}
		
		public override void  FinishLevelAction ()
		{
			if(!string.IsNullOrEmpty(NextLevelId))
			{
				Ben10StoryGameMode.ShowStoryScene(CinematicId,Ben10GameModeType.Gameplay,NextLevelId);

			}
		}
	}
}
