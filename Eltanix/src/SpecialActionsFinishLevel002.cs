/*
 * Ends this level by quitting it through the game manager, with no cinematic or next level.
 */
namespace Eltanix
{
	public class SpecialActionsFinishLevel002:SpecialActions
	{
		public SpecialActionsFinishLevel002()
		{

		}
		
		public override void  FinishLevelAction ()
		{
			Ben10GameManager.Instance.QuitLevel();
			
		}
	}
}
