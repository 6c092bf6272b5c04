/*
 * Ends this level by restarting the game in gameplay mode with the JustPlayAsBen popup, whatever
 * NextLevelId holds.
 */
namespace Eltanix
{
	public class SpecialActionsFinishLevel120:SpecialActions
	{
		public string NextLevelId;
		public bool MustShowExperienceScreen;
		public bool MustGoToNextLevel;
		
		
		public SpecialActionsFinishLevel120()
		{
			
		}
		
		public override void  FinishLevelAction ()
		{
			Ben10GameManager.Instance.RestartGameWithParameters(
				(int)Ben10GameModeType.Gameplay,(int)Ben10PopUpManager.PopUpType.JustPlayAsBen);

		}
	}
}
