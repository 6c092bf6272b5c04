/*
 * Plays a story cinematic between scenes and then routes to the next scene. ShowStoryScene stores
 * the story id, target game mode and level id in PlayerPrefs and switches to scene 3. When the
 * loading screen finishes, StartStory reads and shows that story. When a page finishes,
 * GoToNextScene reads the other two keys to choose where to go. These prefs keys carry the state
 * between the steps.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	public class Ben10StoryGameMode : GameMode
	{
		public const string PREF_STORY_ID = "story_id_pref";
		public const string PREF_GAMEMODETOSTART_ID = "gamemode_to_start_pref";
		public const string PREF_LEVEL_ID = "level_id_pref";

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void BindEvents()
		{
			base.BindEvents();
			
			StoryPage.OnPageShowed += HandleOnPageShowed;
			StoryPage.OnPageFinished += HandleOnPageFinished;

			Ben10LoadingManager.OnLoadingScreenFinished += Ben10LoadingManager_OnLoadingScreenFinished;
		}

		/// <summary>
		/// Both loading-screen arguments are ignored; any finished loading screen starts the story.
		/// </summary>
		void Ben10LoadingManager_OnLoadingScreenFinished (int arg1, int arg2)
		{
				StartStory ();
		}

		protected override void UnBindEvents()
		{
			StoryPage.OnPageShowed -= HandleOnPageShowed;
			StoryPage.OnPageFinished -= HandleOnPageFinished;

			Ben10LoadingManager.OnLoadingScreenFinished -= Ben10LoadingManager_OnLoadingScreenFinished;

			base.UnBindEvents();
		}

		protected override void InitControllers()
		{
			Ben10GameManager.Instance.Init(false);
			Ben10GameManager.Instance.NavigationManager.Init();

			base.InitControllers();

			Ben10GameManager.Instance.StoryManager.Init();
		}
	
		public void StartStory()
		{
			// The key is deleted after reading, whether or not a story was shown, so a later
			// loading screen does not replay it.
			string storyIdStorage = PlayerPrefs.GetString(PREF_STORY_ID, null);

			if (!string.IsNullOrEmpty(storyIdStorage))
			{
				Ben10GameManager.Instance.StoryManager.ShowStory(storyIdStorage);
			}
			PlayerPrefs.DeleteKey(PREF_STORY_ID);
		}
		
		/// <summary>
		/// When no prefs are stored, the defaults are game mode 0 and level "LVL_0001". The level
		/// "ShowNextCinematic" chains straight into UI_Cinematic_01 with the Menu mode and level "
		/// ". After that cinematic, " " no longer matches, so the next page end switches to scene 2
		/// with level " ". Any other level opens scene 2 on the map section with the story tutorial
		/// popup and clears all three keys.
		/// </summary>
		public void GoToNextScene()
		{
			//Go to next Scene.
			int gameModeType = PlayerPrefs.GetInt(PREF_GAMEMODETOSTART_ID, 0);
			string levelId = PlayerPrefs.GetString(PREF_LEVEL_ID, "LVL_0001");

			if (levelId.Equals("ShowNextCinematic"))
			{
				ShowStoryScene("UI_Cinematic_01",Ben10GameModeType.Menu," ");
			}
			else
			{
				Ben10GameManager.Instance.LoadingManager.SwitchScene(2, false, gameModeType, (int)MenuSection.Map, (int)Ben10PopUpManager.PopUpType.StoryTutorial, levelId);
				CleanPrefs ();
			}
		}
		
		protected void HandleOnPageShowed(StoryPage storyPage)
		{
		}
		
		protected void HandleOnPageFinished(StoryPage storyPage)
		{
				GoToNextScene ();
		}
		
		/// <summary>
		/// The prefs are written before the scene switch, so the story scene can read them once it
		/// loads.
		/// </summary>
		public static void ShowStoryScene(string storyId, Ben10GameModeType modeTostart, string levelIdToStart )
		{
			PlayerPrefs.SetString(PREF_STORY_ID, storyId);
			PlayerPrefs.SetInt(PREF_GAMEMODETOSTART_ID, (int)modeTostart);
			PlayerPrefs.SetString(PREF_LEVEL_ID, levelIdToStart);
			
			Ben10GameManager.Instance.LoadingManager.SwitchScene(3, true);
		}
		public static void CleanPrefs()
		{
				PlayerPrefs.DeleteKey(PREF_STORY_ID);
			PlayerPrefs.DeleteKey(PREF_LEVEL_ID);
			PlayerPrefs.DeleteKey(PREF_GAMEMODETOSTART_ID);
		}
	}
}
