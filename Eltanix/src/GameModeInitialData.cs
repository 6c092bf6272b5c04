/*
 * Carries the menu section, popup and level to start a game mode with; the default constructor
 * picks the map section, the story tutorial popup and no level.
 */
namespace Eltanix
{
	[System.Serializable]
	public class GameModeInitialData
	{
		public int SectionToOpen;
		public int PopUpToOpen;
		public string LevelToInit;

		public GameModeInitialData()
		{
			SectionToOpen = (int)MenuSection.Map;
			PopUpToOpen = (int)Ben10PopUpManager.PopUpType.StoryTutorial;
			LevelToInit = null;
		}

		public GameModeInitialData(int sectionToOpen, int popUpToOpen, string levelToInit)
		{
			SectionToOpen = sectionToOpen;
			PopUpToOpen = popUpToOpen;
			LevelToInit = levelToInit;
		}
	}
}
