using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using ElvaLia;
using Eltanix;
using SmartLocalization;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// The meta jobs as a returning player plays them from the menu, through the start's command
	/// loop: achievements (J23, test key A of J32), daily challenge (J24), events (J25), screen
	/// tutorials (J27), settings (J28), language (J29) and exit (J31).
	/// </summary>
	public class MetaScreensTests
	{
		/// <summary>
		/// A new data folder holding a returning player: terms accepted, these levels completed.
		/// </summary>
		static string ReturningPlayer(params string[] levels)
		{
			// The profile is loaded on the new folder before any levels are added to it.
			string dataDir = NewDataDir();
			FreshWorld(dataDir);
			LoadProfile();
			foreach (string level in levels)
			{
				// Each completed level is saved with 1 star and a score of 100.
				Ben10GameManager.Instance.Ben10PlayerManager.AddCompleteLevel(new PlayerLevelData { Id = level, Stars = 1, Score = 100f });
			}
			// Marks the terms of use as accepted, as they are for a returning player.
			PlayerPrefs.SetInt(Ben10SplashManager.TOU_ACCEPTED, 1);
			return dataDir;
		}

		/// <summary>
		/// Starts the game on the data folder as the start's program does, waits for the menu (the
		/// config request to this machine takes wall time) and types the commands; returns what the game printed (the log and the commands' answers).
		/// The command loop is left for more commands.
		/// </summary>
		static string Play(string dataDir, out CommandLoop loop, params string[] commands)
		{
			// The world is reset on the same folder, so each Play is a new start over whatever
			// data was saved before it.
			FreshWorld(dataDir);
			// The scenes are registered before the splash scene is loaded by its index.
			Scenes.Register();
			// The old writer is kept so that the finally block can restore it even when a command
			// throws.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				// The loop writes its answers to the same writer as the log, so both come back in
				// the one string, in the order they happened.
				loop = new CommandLoop(output);
				SceneManager.LoadScene((int)SceneEnum.Splash);
				// Waits up to 4000 frames for the menu's HUD to appear.
				StepUntil(delegate { return Find<UIHUDMenu>() != null; }, 4000);
				loop.Execute("frames 20");
				foreach (string command in commands)
				{
					loop.Execute(command);
				}
			}
			finally
			{
				Console.SetOut(console);
			}
			return output.ToString();
		}

		static string Play(string dataDir, params string[] commands)
		{
			CommandLoop loop;
			// For tests that do not need the loop after the start.
			return Play(dataDir, out loop, commands);
		}

		static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}

		[Fact]
		public void TestKeyAShowsTheAchievementNoticeUntilItsTimeIsUp()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			string probe = "list UIArchievementMissionController";
			string output = Play(dataDir, "key A", probe, "frames 110", probe, "frames 30", probe);

			// Keeps only the answers that begin with "list:".
			string[] answers = output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("list:")).ToArray();
			// The three probes give a single "no active" answer, and the EndsWith check shows that
			// it is the last one: the notice is still up after 110 frames and gone 30 frames
			// later.
			Assert.Equal(new[] { "list: no active UIArchievementMissionController" }, answers);
			Assert.EndsWith("list: no active UIArchievementMissionController", output.Trim());
		}

		[Fact]
		public void AJumpInARunCompletesTheJumperAchievementAndTheListMarksIt()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			// The counter is set one short of the 10 that the achievement row later shows as "10 /
			// 10".
			PlayerPrefs.SetFloat("Jumper", 9f);
			string output = Play(dataDir, "press UIHUDMenu.Run", "frames 150", "swipe up", "frames 15", "swipe up", "frames 15",
				"list UIArchievementMissionController");

			Assert.DoesNotContain("no active UIArchievementMissionController", output);
			Assert.Equal(10f, PlayerPrefs.GetFloat("Jumper"));

			// A second start on the same folder opens the achievements list.
			Play(dataDir, "press UIHUDMenu.OpenAchievements");
			UIHUDAchievementItemController[] rows = UnityEngine.Object.FindObjectsOfType<UIHUDAchievementItemController>();
			// The rows are checked in the order they are found, with Jumper first.
			Assert.Equal("Jumper,Ouch,Shape shifter,Gatekeeper,First steps,Runner", string.Join(",", rows.Select(r => r.Title.text)));
			UIHUDAchievementItemController jumper = rows[0];
			Assert.True(jumper.CompletedBG.activeSelf);
			Assert.Equal("10 / 10", jumper.ProgressText.text);
			Assert.Equal("Jump 10 times", jumper.Description.text);
		}

		[Fact]
		public void ADailyCardWinsTheDayPrizeThenALevelsChestGoesBackToLevelCompleteAndTheCountdownFollowsTheLastDay()
		{
			string dataDir = ReturningPlayer("LVL_0001", "LVL_0002", "LVL_0003");
			Play(dataDir, "press UIHUDMenu.Run", "frames 400");
			// The run leaves a single entry in the daily challenge's item list.
			Assert.Single(PlayerPrefs.GetString("dc_items").Split(','));

			CommandLoop loop;
			string output = Play(dataDir, out loop, "press UIHUDMenu.OpenChallenge");
			// One day of five is done.
			Assert.Equal("1/5", Find<UIDailyChallengeProgressController>().CounterItems.text);
			// The day's prize is paid through a purchase that logs its success; the profile then
			// holds 200 soft coins.
			Assert.Contains("Buy finished: dc_day1, success: True", output);
			Assert.Equal("dc_day1", PlayerPrefs.GetString("dc_prizes"));
			Assert.Equal(1, PlayerPrefs.GetInt("dc_currentDay"));
			Assert.Equal(200f, Ben10GameManager.Instance.Ben10PlayerManager.Player.SoftCoins);

			// Closes the challenge, plays the next level to its end, opens the level's chest prize
			// and moves past its reward.
			Run(loop, "press UIDailyChallengeController.ClosePopUp false", "press UIHUDMenu.Run", "frames 2000", "press UILevelPrizeController.OpenPrize", "press UI_RewardScreenController.NextReward");
			Assert.Contains("popup=LevelComplete", CommandLoop.State());
			Run(loop, "press UILevelCompleteController.Next");
			Assert.NotNull(Ben10GameManager.Instance.Ben10PlayerManager.GetLevelPlayerData("LVL_0004"));

			// With all five day prizes claimed, the challenge shows the countdown to the next one
			// as hh:mm, with or without seconds.
			PlayerPrefs.SetString("dc_prizes", "dc_day1,dc_day2,dc_day3,dc_day4,dc_day5");
			Play(dataDir, "press UIHUDMenu.OpenChallenge");
			Assert.Matches("^\\d\\d:\\d\\d(:\\d\\d)?$", Find<UIDailyChallengeCountdownTimerController>().CounterNextChallenge.text);
		}

		[Fact]
		public void AChallengeDeadlineStoredInAnotherCulturesFormatStillLetsTheMenuOpen()
		{
			string dataDir = ReturningPlayer("LVL_0001", "LVL_0002", "LVL_0003");
			// A deadline written as day.month.year, which not every culture parses.
			PlayerPrefs.SetString("dc_nextChallenge", "31.12.2099 00:00:00");
			Play(dataDir);
			Assert.EndsWith("menu=Main", CommandLoop.State());
			// The menu still opens, and the stored deadline has been written anew.
			Assert.NotEqual("31.12.2099 00:00:00", PlayerPrefs.GetString("dc_nextChallenge"));
		}

		[Fact]
		public void AFinishedChallengeWhoseDeadlinePassedTodayResetsAndShowsNoCountdown()
		{
			string dataDir = ReturningPlayer("LVL_0001", "LVL_0002", "LVL_0003");
			PlayerPrefs.SetString("dc_prizes", "dc_day1,dc_day2,dc_day3,dc_day4,dc_day5");
			// ToString uses the current culture; the deadline lies twelve hours in the past.
			PlayerPrefs.SetString("dc_nextChallenge", DateTime.Now.AddHours(-12).ToString());
			Play(dataDir, "press UIHUDMenu.OpenChallenge");
			// A finished challenge whose deadline has passed shows an empty countdown.
			Assert.Equal("", Find<UIDailyChallengeCountdownTimerController>().CounterNextChallenge.text);
		}

		[Fact]
		public void AfterALevelWithTheDayPrizeDueThePrizeThenTheExperienceScreenShowAndTheExperienceRises()
		{
			string dataDir = ReturningPlayer("LVL_0001", "LVL_0002", "LVL_0003");
			CommandLoop loop;
			Play(dataDir, out loop, "press UIHUDMenu.Run", "frames 600", "press UILevelCompleteController.Next", "press UI_RewardScreenController.NextReward", "press UILevelCompleteController.Next");
			float exp = Ben10GameManager.Instance.OmnitrixManager.GetPlayerOmnitrixLevelData().Exp;

			// Closing the challenge opens the purchase-success pop-up for the day prize, and the
			// experience screen follows.
			Assert.Contains(Ben10PopUpManager.PopUpType.StoreItemBuySuccess, Run(loop, "press UIDailyChallengeController.ClosePopUp false", "frames 100"));
			Assert.Contains("popup=ExperienceReceived", CommandLoop.State());
			Assert.True(Ben10GameManager.Instance.OmnitrixManager.GetPlayerOmnitrixLevelData().Exp > exp);
		}

		[Fact]
		public void WithNothingAnsweringTheCachedEventShowsItsBannerAndCountdownAndTheStoreHidesIt()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			// A copy of events.json in the data folder serves as the cache, and no server answers
			// for events.
			File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "Files", "JSon", "events.json"), Path.Combine(dataDir, "events.json"));
			CommandLoop loop;
			Play(dataDir, out loop);
			StepUntil(delegate { return EventsManager.Instance.CurrentEvent != null; }, 4000);

			UIHUDEventsController banner = Find<UIHUDEventsController>();
			Assert.Equal("ev1", EventsManager.Instance.CurrentEvent.Id);
			Assert.True(banner.EndEventGO.activeSelf);
			Assert.False(banner.ComingSoonEventGO.activeSelf);
			// The banner counts the days left, as "Event ends in N days".
			Assert.Matches("^Event ends in \\d+ days$", banner.EndEventGO.GetComponentInChildren<UIHUDEventsCounterController>().Counter.text);
			loop.Execute("press UIHUDMenu.ShowStore");
			// Opening the store hides the banner's parent, so it is no longer active in the
			// hierarchy.
			Assert.False(banner.EndEventGO.activeInHierarchy);
		}

		/// <summary>
		/// Runs the action while this machine's settings URL answers each path with the text given
		/// for it, or a 404 where none is given.
		/// </summary>
		static void WhileServing(Func<string, string> answer, Action action)
		{
			// The listener serves a fixed local address and port on which the game's settings
			// requests are answered.
			using (HttpListener server = new HttpListener())
			{
				server.Prefixes.Add("http://127.0.0.1:8765/");
				server.Start();
				// A background thread answers the requests while the action runs on the test's
				// thread; GetContext blocks until a request arrives.
				Thread answering = new Thread(delegate ()
				{
					try
					{
						while (server.IsListening)
						{
							HttpListenerContext request = server.GetContext();
							string text = answer(request.Request.Url.AbsolutePath);
							// A null answer sends an empty body with status 404.
							byte[] body = Encoding.UTF8.GetBytes(text ?? "");
							request.Response.StatusCode = text != null ? 200 : 404;
							request.Response.OutputStream.Write(body, 0, body.Length);
							request.Response.Close();
						}
					}
					catch (Exception)
					{
					}
				});
				answering.Start();
				action();
				// Stopping the listener makes the blocked GetContext throw, and the catch ends the
				// thread.
				server.Stop();
			}
		}

		[Fact]
		public void EventsComeFromTheSettingsUrlOnThisMachineAndAreCached()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			// One remote event whose time window covers the present, so it becomes the current
			// event.
			WhileServing(path => path == "/events.json" ? "{\"events\":[{\"id\":\"remote\",\"app_version\":\"1.0\",\"initTime\":\"2020-01-01T00:00:00\",\"endTime\":\"2100-01-01T00:00:00\"}]}" : null, delegate
			{
				Play(dataDir);
				StepUntil(delegate { return EventsManager.Instance.CurrentEvent != null; }, 4000);
			});

			Assert.Equal("remote", EventsManager.Instance.CurrentEvent.Id);
			// The downloaded events are written over the cache in the data folder.
			Assert.Contains("\"remote\"", File.ReadAllText(Path.Combine(dataDir, "events.json")));
		}

		[Fact]
		public void EventsThatDoNotReadAsEventsWithNoCachedCopyStillTellTheBannerTheyAreLoaded()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			// The handler is subscribed to a static event, so it is removed after the run to keep
			// it from counting in later tests.
			int told = 0;
			Action loaded = delegate { told++; };
			EventsManager.OnEventsLoaded += loaded;
			WhileServing(path => path == "/events.json" ? "not events" : null, delegate
			{
				Play(dataDir);
				StepUntil(delegate { return told > 0; }, 400);
			});
			EventsManager.OnEventsLoaded -= loaded;

			// The loaded event fires exactly once, even though the answer does not read as events.
			Assert.Equal(1, told);
		}

		[Fact]
		public void ANewerConfigOnThisMachineWhoseDownloadFailsStillLetsTheMenuOpen()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			// Raising json_version from 1 to 2 makes the served config newer than the one the game
			// holds.
			string config = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Files", "JSon", "config.json")).Replace("\"json_version\": \"1\"", "\"json_version\": \"2\"");
			// Because of the &&, only /config.json requests advance the count: asked 0 and 1 get
			// the config, and from asked 2 on the answer is a 404.
			int asked = 0;
			// The first two asks (the probe and the read) get the newer config, the download fails.
			WhileServing(path => path == "/config.json" && asked++ < 2 ? config : null, delegate { Play(dataDir); });
			Assert.EndsWith("menu=Main", CommandLoop.State());
		}

		[Fact]
		public void TheTeamScreenShowsItsTutorialOnlyOnTheFirstVisitAndItsOwnButtonPassesIt()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			// The first SelectTeamMember press is refused because the tutorial covers the button;
			// after NextStep, the second press goes through.
			string first = Play(dataDir, "press UIHUDMenuController.OpenTeam", "list UITutorial", "press UITeamConfigController.SelectTeamMember 1",
				"press UITutorial.NextStep", "press UITeamConfigController.SelectTeamMember 1");
			Assert.DoesNotContain("no active UITutorial", first);
			Assert.Contains("press: the button of UITeamConfigController.SelectTeamMember is not in front", first);
			Assert.Equal("UI_Menu_TeamSelection", Ben10GameManager.Instance.UITutorialsManager.ActualTutorial.name);
			// This key records that the team tutorial was seen, which is why a second start shows
			// it no more.
			Assert.Equal(1, PlayerPrefs.GetInt("UI_Menu_OpenTeam"));

			string second = Play(dataDir, "press UIHUDMenuController.OpenTeam", "list UITutorial");
			Assert.Contains("list: no active UITutorial", second);
		}

		[Fact]
		public void MusicSwitchedOffInSettingsIsAppliedSavedAndKeptAfterARestart()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			// The first toggle on the settings screen is the music switch.
			string output = Play(dataDir, "press UIHUDMenu.ShowSettings", "press UISettingsOptionController.Toggle", "press UISettingsController.SaveAndClose");
			// No stack trace through UISettingsController appears in the output.
			Assert.DoesNotContain("at Eltanix.UISettingsController", output);
			Assert.True(((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).MusicSource.mute);

			// After the restart, opening settings logs no "[SoundManager] Music" line.
			Assert.DoesNotContain("[SoundManager] Music", Play(dataDir, "press UIHUDMenu.ShowSettings"));
			// The settings are read back after the restart: music off, sound still on.
			Ben10GameSettings settings = (Ben10GameSettings)Ben10GameManager.Instance.Settings;
			Assert.False(settings.MusicEnabled);
			Assert.True(settings.SoundEnabled);
			Assert.False(Find<UISettingsController>().Music.IsOn);
		}

		[Fact]
		public void CreditsBackAndTheLanguageCloseLeaveSettingsAndAChosenLanguageRefreshesTheTextsAndIsKept()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			CommandLoop loop;
			Play(dataDir, out loop, "press UIHUDMenu.ShowSettings", "press UISettingsController.OpenCredits", "press UICreditsController.BackButton");
			Assert.Contains("popup=Settings menu", CommandLoop.State());
			// SelectLanguage takes the language as its integer value.
			Run(loop, "press UISettingsController.OpenLanguage", "frames 30", "press UILanguageSelectionController.SelectLanguage " + (int)Language.Fr);
			Assert.Equal("Français", Find<UISettingsController>().LanguageText.text);
			Assert.Equal("Jouer", LanguageManager.Instance.GetTextValue("MAIN_MENU_PLAY"));
			// Closing the language pop-up goes back to the settings pop-up.
			loop.Execute("press UILanguageSelectionController.ClosePopUp");
			Assert.Contains("popup=Settings menu", CommandLoop.State());
			loop.Execute("press UISettingsController.SaveAndClose");

			// A restart keeps French as the language.
			Play(dataDir);
			Assert.Equal(Language.Fr, Ben10GameManager.Instance.LanguageManager.CurrentLanguage);
			Assert.Equal("Jouer", LanguageManager.Instance.GetTextValue("MAIN_MENU_PLAY"));
		}

		[Fact]
		public void WithJapaneseChosenTheLevelInfoTitleIsSpacedWithoutStrayCharacters()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			Play(dataDir, "press UIHUDMenu.ShowSettings", "press UISettingsController.OpenLanguage", "frames 30", "press UILanguageSelectionController.SelectLanguage " + (int)Language.Ja,
				"press UILanguageSelectionController.ClosePopUp", "press UISettingsController.SaveAndClose", "press UIHUDMenu.ShowMap", "press MapBase#LVL_0002.Select");
			string title = UnityEngine.Object.FindObjectsOfType<UILevelInfoController>().Single(c => c.isActiveAndEnabled).Title.text;
			// In Japanese the title's characters are spaced out, and with the spaces removed it
			// reads "Level2", with nothing else added.
			Assert.StartsWith("L ", title);
			Assert.Equal("Level2", title.Replace(" ", ""));
		}

		[Fact]
		public void TheBackKeyAsksBeforeLeavingAndExitQuits()
		{
			string dataDir = ReturningPlayer("LVL_0001");
			CommandLoop loop;
			string output = Play(dataDir, out loop, "key Escape", "press UI_ExitGame.ContinueOnGame", "key Escape", "list UI_ExitGame");
			// Each Escape logs the exit pop-up once, so two presses give two lines.
			Assert.Equal(2, output.Split('\n').Count(l => l.Contains("Show UI_Popup_ExitGame")));
			Assert.DoesNotContain("no active UI_ExitGame", output);

			loop.Execute("press UI_ExitGame.ExitGame");
			Assert.True(Application.quitRequested);
			// The world is reset after the quit request.
			FreshWorld(dataDir);
		}
	}
}
