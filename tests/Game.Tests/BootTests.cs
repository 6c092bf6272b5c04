/*
 * Runs the game's boot flow through its own scenes and command loop, and checks what a player
 * meets: config loading, managers starting, the terms pop-up, the intro pages, the menu and the
 * profile kept between launches. Each test starts from FreshWorld, launches, advances frames with
 * StepUntil or CommandLoop.Step, and sends input as text commands through CommandLoop.Execute.
 * Tests that need a second launch call FreshWorld(true) between the launches and rely on the saved
 * player prefs being read again. The two helpers let waits and assertions compare plain values,
 * the front pop-up type and whether a mode has fully started, instead of counting frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// Boot and navigation: launch, terms of use, intro story, main menu and the profile
	/// kept across starts, run as the start runs them (its scenes and commands).
	/// </summary>
	public class BootTests
	{
		static Ben10PopUpManager.PopUpType FrontPopUp()
		{
			// GetPreviousPopUp is read as the pop-up in front. Its stored int is cast back to the
			// enum, and a null result maps to None, so a wait can compare against an enum value
			// even when no pop-up is open.
			UIManager popUp = Ben10PopUpManager.Instance.GetPreviousPopUp();
			return popUp != null ? (Ben10PopUpManager.PopUpType)popUp.PopUpType : Ben10PopUpManager.PopUpType.None;
		}

		static bool ModeStarted(Ben10GameModeType mode)
		{
			GameMode current = Ben10GameManager.Instance.CurrentGameMode;
			// All three must hold: the active scene is the gameplay scene, the current mode has
			// the asked type, and the loading manager also reports the gameplay scene. The menu
			// mode is checked against the gameplay scene as well, so the menu is expected to run
			// inside that scene.
			return SceneManager.GetActiveScene().buildIndex == (int)SceneEnum.Gameplay && current != null && current.GameModeType == (int)mode && Ben10GameManager.Instance.LoadingManager.GetCurrentScene() == (int)SceneEnum.Gameplay;
		}

		/// <summary>
		/// A profile that has played the first level, saved as the level-complete path saves it,
		/// with the terms accepted (or not).
		/// </summary>
		static Ben10PlayerManager ReturningPlayer(bool termsAccepted = true)
		{
			FreshWorld();
			// Written as 1 or 0. The terms tests expect 1 under this key to skip the terms pop-up
			// on the next launch.
			PlayerPrefs.SetInt("TOU_ACCEPTED", termsAccepted ? 1 : 0);
			Ben10GameManager.Instance.Ben10CharacterManager.Init();
			Ben10PlayerManager players = Ben10GameManager.Instance.Ben10PlayerManager;
			players.Init();
			// One completed level, LVL_0001 with 2 stars and 700 points, makes the next launch a
			// returning one: it goes to the menu, where a new player would get the story.
			players.AddCompleteLevel(new PlayerLevelData { Id = "LVL_0001", Stars = 2, Score = 700f });
			return players;
		}

		[Fact]
		public void J01_LaunchLoadsTheConfigStartsTheManagersOneAFrameSavesANewProfileAndReportsTheSplashStarted()
		{
			FreshWorld();
			List<int> started = new List<int>();
			// Collects the type of every mode that reports a start, so the end can check that only
			// the splash mode started.
			Action<GameMode> onStarted = delegate (GameMode m) { started.Add(m.GameModeType); };
			bool configLoaded = false;
			// The success flag is ignored here, because this test only needs to know that the load
			// finished. The fallback test checks the flag's value.
			Action<bool> onConfig = delegate { configLoaded = true; };
			// These static events are hooked before the splash scene loads, so the first events
			// are not missed. They are unhooked again because static events outlive this test.
			GameMode.OnGameModeStarted += onStarted;
			ConfigManager.OnConfigLoadFinished += onConfig;
			Scenes.Register();
			SceneManager.LoadScene((int)SceneEnum.Splash);
			Assert.True(StepUntil(() => configLoaded));
			ConfigManager.OnConfigLoadFinished -= onConfig;
			Ben10GameManager game = Ben10GameManager.Instance;
			// Each check turns true when one manager is ready. The player manager counts as ready
			// once it has a Player.
			Func<bool>[] managers = { () => game.Ben10LevelManager.IsInitialized, () => game.Ben10CharacterManager.IsInitialized,
				() => game.Ben10PlayerManager.Player != null, () => game.Ben10AnalyticsManager.IsInitialized, () => game.PopUpManager.IsInitialized, () => game.StoreManager.IsInitialized };
			int ready = 0;
			// Steps one frame at a time, for at most 20 frames, until all six are ready. The ready
			// count may rise by at most one per frame: counts 0, 1, 1, 2 pass, while 0, 2 fails
			// with the message below.
			for (int frame = 0; frame < 20 && ready < managers.Length; frame++)
			{
				CommandLoop.Step(1);
				int now = managers.Count(m => m());
				Assert.True(now - ready <= 1, "more than one manager started in a frame");
				ready = now;
			}
			GameMode.OnGameModeStarted -= onStarted;

			Assert.Equal(managers.Length, ready);
			// The new profile must have been saved under data_player with 3 lives.
			Assert.Contains("\"lives\":3", PlayerPrefs.GetString("data_player"));
			// Exactly one analytics event, the game launch, is tracked by this point.
			Assert.Equal(new[] { Ben10AnalyticsManager.EVENT_GAME_LAUNCH }, game.Ben10AnalyticsManager.TrackedEvents);
			Assert.Equal(new[] { (int)Ben10GameModeType.Splash }, started);
		}

		[Fact]
		public void ConfigFallsBackToTheBundledOneWhenTheSettingsUrlDoesNotAnswer()
		{
			FreshWorld();
			// Nullable so the wait can tell a load still running (null) from a load that finished
			// and failed (false).
			bool? loaded = null;
			Action<bool> onConfig = delegate (bool success) { loaded = success; };
			ConfigManager.OnConfigLoadFinished += onConfig;
			Ben10ConfigManager.Instance.Init(false);
			// Allows up to 400 frames for the settings request to give up and the bundled config
			// to load. The wait's own result is not checked; Assert.True on the nullable below
			// fails on null as well as on false.
			StepUntil(() => loaded.HasValue, 400);
			ConfigManager.OnConfigLoadFinished -= onConfig;

			Assert.True(loaded);
			// The bundled config is recognised by its top level, LVL_0005.
			Assert.Equal("LVL_0005", Ben10ConfigManager.Instance.AppConfig.TopLevel);
			// Falling back must not write a config.json into persistent storage.
			Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "config.json")));
		}

		[Fact]
		public void J02_TermsOpenTheirTextsAndAcceptIsSavedAndSkippedOnTheNextLaunch()
		{
			FreshWorld();
			CommandLoop loop = Launch();
			Assert.True(StepUntil(() => FrontPopUp() == Ben10PopUpManager.PopUpType.Terms));
			// Opening the privacy policy puts its content pop-up in front, with the policy text
			// active.
			loop.Execute("press UITermsAndPolicyController.PrivacyPolicy");
			Assert.Equal(Ben10PopUpManager.PopUpType.TermsAndPolicy_Content, FrontPopUp());
			Assert.True(UnityEngine.Object.FindObjectOfType<UITermsAndPolicyDetailController>().PolicyText.activeSelf);
			loop.Execute("key Escape");
			Assert.Equal(Ben10PopUpManager.PopUpType.Terms, FrontPopUp());
			// The first Escape went back from the policy text to the terms. This second Escape
			// leaves the terms in front, so back cannot dismiss them.
			loop.Execute("key Escape");
			Assert.Equal(Ben10PopUpManager.PopUpType.Terms, FrontPopUp());
			loop.Execute("press UITermsAndPolicyController.Accept");
			Assert.Equal(1, PlayerPrefs.GetInt("TOU_ACCEPTED"));

			// The second launch is built over the prefs saved by the accept.
			FreshWorld(true);
			bool termsShown = false;
			Launch();
			// The |= keeps a terms pop-up recorded once it has been seen on any frame. The wait
			// stops on the terms or on the story scene, so reaching the story with termsShown
			// still false means the terms never appeared.
			bool story = StepUntil(() => (termsShown |= FrontPopUp() == Ben10PopUpManager.PopUpType.Terms) || SceneManager.GetActiveScene().buildIndex == (int)SceneEnum.Story);

			Assert.True(story);
			Assert.False(termsShown);
		}

		[Fact]
		public void J03_ANewPlayerSeesTheFirstCinematicPageByPageThenPlaysTheFirstLevel()
		{
			FreshWorld();
			CommandLoop loop = Launch();
			StepUntil(() => FrontPopUp() == Ben10PopUpManager.PopUpType.Terms);
			List<string> pages = new List<string>();
			// Records each story page's object name, in the order the pages are shown.
			Action<StoryPage> onPage = delegate (StoryPage p) { pages.Add(p.name); };
			// Hooked before the accept, so every page shown after accepting is caught.
			StoryPage.OnPageShowed += onPage;
			loop.Execute("press UITermsAndPolicyController.Accept");
			bool playing = StepUntil(() => ModeStarted(Ben10GameModeType.Gameplay));
			StoryPage.OnPageShowed -= onPage;

			Assert.True(playing);
			// The three pages of the first cinematic, in order; the names are those of the
			// instantiated copies.
			Assert.Equal(new[] { "UI_Cinematic_00_Page1(Clone)", "UI_Cinematic_00_Page2(Clone)", "UI_Cinematic_00_Page3(Clone)" }, pages);
			// After the story, a new player is on the first level and running.
			Assert.Equal("LVL_0001", Ben10GameManager.Instance.GetCurrentLevelId());
			Assert.Contains("player=Run", CommandLoop.State());
		}

		[Fact]
		public void J04_AReturningPlayerGetsTheMenuWithItsMusicTheAskedSectionAndPopUpAndSwitchesSections()
		{
			ReturningPlayer();
			// The second launch reads the returning profile saved just above.
			FreshWorld(true);
			CommandLoop loop = Launch();
			Assert.True(StepUntil(() => ModeStarted(Ben10GameModeType.Menu)));
			// The cast holds because the wait above made sure the current mode is the menu.
			Ben10MenuGameMode menu = (Ben10MenuGameMode)Ben10GameManager.Instance.CurrentGameMode;
			AudioSource music = Ben10GameManager.Instance.SoundManager.MusicSource;
			Assert.True(music.isPlaying);
			// The clip playing must be the menu mode's own clip.
			Assert.Same(menu.GameModeAudioClip, music.clip);
			// EndsWith is used because State() puts other state before the menu section.
			Assert.EndsWith("menu=Main", CommandLoop.State());
			loop.Execute("press UIHUDMenu.ShowStore");
			Assert.EndsWith("menu=Store", CommandLoop.State());
			loop.Execute("press UIHUDMenuController.OpenTeam");
			Assert.EndsWith("menu=Team", CommandLoop.State());

			// The restart asks for the Map section and the Settings pop-up, both passed as ints.
			Ben10GameManager.Instance.RestartGameWithParameters((int)MenuSection.Map, (int)Ben10PopUpManager.PopUpType.Settings);
			// Besides the menu mode being started, the wait also needs the loading manager's scene
			// state to reach Run before State() is read.
			Assert.True(StepUntil(() => ModeStarted(Ben10GameModeType.Menu) && Ben10GameManager.Instance.LoadingManager.SceneState == SceneStateEnum.Run));
			// Both requests show, with the pop-up listed before the section.
			Assert.EndsWith("popup=Settings menu=Map", CommandLoop.State());
		}

		[Fact]
		public void AcceptingTheTermsAfterPlayingTheFirstLevelGoesToTheMenuNotTheStory()
		{
			// This profile has played LVL_0001 but never accepted the terms, so the launch shows
			// the terms first.
			ReturningPlayer(false);
			FreshWorld(true);
			CommandLoop loop = Launch();
			StepUntil(() => FrontPopUp() == Ben10PopUpManager.PopUpType.Terms);
			loop.Execute("press UITermsAndPolicyController.Accept");

			// After the accept this player goes to the menu. Compare the new player in the intro
			// test, who goes to the story.
			Assert.True(StepUntil(() => ModeStarted(Ben10GameModeType.Menu)));
		}

		[Fact]
		public void J30_QuittingAndStartingAgainKeepsTheProfileAndTheSettings()
		{
			ReturningPlayer();
			FreshWorld(true);
			CommandLoop loop = Launch();
			StepUntil(() => ModeStarted(Ben10GameModeType.Menu));
			Ben10PlayerManager players = Ben10GameManager.Instance.Ben10PlayerManager;
			players.AddCoins(120f);
			players.SetTeam(new List<string> { "XLR8", "FourArms", "HeatBlast" });
			Ben10GameSettings settings = (Ben10GameSettings)Ben10GameManager.Instance.Settings;
			settings.MusicEnabled = false;
			settings.ParentalControl = false;
			// The edited settings object is applied through ChangeSettings; both the profile and
			// the settings are read back after the relaunch.
			Ben10GameManager.Instance.ChangeSettings(settings);
			// Both snapshots are taken after every change, for comparison with what the next
			// launch loads.
			string profile = players.Ben10Player.Serialize();
			string savedSettings = settings.Serialize();
			// The quit command goes through the command loop, then Engine.Quit ends the run before
			// the world is rebuilt over the saved data.
			loop.Execute("quit");
			Engine.Quit();

			FreshWorld(true);
			Launch();
			StepUntil(() => ModeStarted(Ben10GameModeType.Menu));

			// Checks that the snapshot really holds the played level, so the equality below
			// compares a real profile and not two empty ones.
			Assert.Contains("\"id\":\"LVL_0001\"", profile);
			Assert.Equal(profile, Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player.Serialize());
			Assert.Equal(savedSettings, Ben10GameManager.Instance.Settings.Serialize());
		}
	}
}
