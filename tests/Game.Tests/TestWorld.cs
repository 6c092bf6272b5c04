using System;
using System.Collections.Generic;
using System.IO;
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share the engine's static state, so they run one at a time (xunit.runner.json says so
// too, but it is not copied beside the test assembly).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// The setup the tests share: a fresh world, the profiles they start from, the start's boot and
	/// the steps of a run.
	/// </summary>
	public static class TestWorld
	{
		public const int EMPTY_SCENE = 98;
		public const int GAME_SCENE = 99;
		const string BUNDLED_TOP_LEVEL = "LVL_0005";

		/// <summary>
		/// A new data folder, nothing in it yet.
		/// </summary>
		public static string NewDataDir()
		{
			return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// A fresh world on that data folder (the one in use when null): every root object goes
		/// (those kept across scenes too, with the managers the singletons made) and a quit asked
		/// by an earlier game is forgotten.
		/// </summary>
		public static void FreshWorld(string dataDir)
		{
			if (dataDir != null)
			{
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
			}
			typeof(Application).GetProperty("quitRequested").GetSetMethod(true).Invoke(null, new object[] { false });
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t != null && t.parent == null)
				{
					UnityEngine.Object.DestroyImmediate(t.gameObject);
				}
			}
		}

		/// <summary>
		/// A fresh world with an empty scene loaded (or the game scene), and PlayerPrefs in a new
		/// folder unless the data is kept.
		/// </summary>
		public static void FreshWorld(bool keepData = false, bool gameScene = false)
		{
			FreshWorld(keepData ? null : NewDataDir());
			SceneManager.Register(EMPTY_SCENE, "Empty", delegate { });
			SceneManager.Register(GAME_SCENE, "TestGame", Scenes.BuildGame);
			SceneManager.LoadScene(gameScene ? GAME_SCENE : EMPTY_SCENE);
			Engine.Step(1);
		}

		/// <summary>
		/// The managers the splash starts before the profile, then the profile (which also
		/// initialises a player in the scene), as Ben10SplashGameMode does.
		/// </summary>
		public static Ben10PlayerManager LoadProfile(bool forceLoad = false)
		{
			Ben10GameManager.Instance.Ben10LevelManager.Init();
			Ben10GameManager.Instance.Ben10CharacterManager.Init();
			Ben10GameManager.Instance.Ben10PlayerManager.Init(forceLoad);
			return Ben10GameManager.Instance.Ben10PlayerManager;
		}

		/// <summary>
		/// A start as the program does it: the scenes registered, the splash loaded, its first
		/// frames run.
		/// </summary>
		public static CommandLoop Launch(int frames = CommandLoop.BOOT_FRAMES)
		{
			Scenes.Register();
			SceneManager.LoadScene((int)SceneEnum.Splash);
			CommandLoop.Step(frames);
			return new CommandLoop(TextWriter.Null);
		}

		/// <summary>
		/// A returning player (terms accepted, LVL_0001 completed with 3 stars, saved as the game
		/// saves it, with that team if one is given) started from the splash until the menu is up.
		/// </summary>
		public static CommandLoop ReturningPlayerInMenu(params string[] team)
		{
			return ReturningPlayerInMenu("LVL_0002", team);
		}

		/// <summary>
		/// The same player, who has completed every level before the level given (LVL_0001 at
		/// least), and for a level above the bundled config's top level, holds the config the
		/// settings URL served on an earlier start (saved beside the profile) with the top level
		/// LVL_0120.
		/// </summary>
		public static CommandLoop ReturningPlayerInMenu(string levelId, string[] team)
		{
			FreshWorld(NewDataDir());
			PlayerPrefs.SetInt("TOU_ACCEPTED", 1);
			Ben10PlayerManager players = LoadProfile(true);
			if (team.Length > 0)
			{
				players.SetTeam(new List<string>(team));
			}
			Ben10LevelManager levels = Ben10GameManager.Instance.Ben10LevelManager;
			for (int done = 1; done == 1 || done < levels.GetLevelIdNumber(levelId); done++)
			{
				players.AddCompleteLevel(new PlayerLevelData { Id = levels.GetLevelIdFromNumber(done), TimesPlayed = 1, Stars = 3, Score = 1000f });
			}
			if (levels.GetLevelIdNumber(levelId) > levels.GetLevelIdNumber(BUNDLED_TOP_LEVEL))
			{
				string bundled = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Files", "JSon", "config.json"));
				File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), bundled.Replace(BUNDLED_TOP_LEVEL, "LVL_0120"));
			}
			UnityEngine.Object.DestroyImmediate(Ben10GameManager.Instance.gameObject);
			return Launch(200);
		}

		/// <summary>
		/// That returning player, with the levels before it completed, running the level given:
		/// its base selected on the map, then started from the level info.
		/// </summary>
		public static CommandLoop RunLevel(string levelId, params string[] team)
		{
			CommandLoop loop = ReturningPlayerInMenu(levelId, team);
			Run(loop, "press UIHUDMenu.ShowMap", "press MapBase#" + levelId + ".Select", "press UILevelInfoController.StartLevel");
			Assert.Equal(levelId, Ben10GameManager.Instance.GetCurrentLevelId());
			Assert.True(Ben10GameManager.Instance.IsGameplayGameMode(), levelId + " is not started from the map");
			return loop;
		}

		/// <summary>
		/// LVL_0003 from its start through both gesture tutorials (left, then up over the
		/// obstacle), running in lane 1.
		/// </summary>
		public static CommandLoop PassTutorials()
		{
			CommandLoop loop = RunLevel("LVL_0003");
			Run(loop, "frames 150", "swipe left", "frames 60", "swipe up", "frames 40");
			return loop;
		}

		/// <summary>
		/// A fresh world with a new profile, booted from the splash scene (the terms pop-up, then
		/// the intro story), the commands typed.
		/// </summary>
		public static CommandLoop NewPlayer(params string[] commands)
		{
			FreshWorld(NewDataDir());
			Engine.Step(1);
			Scenes.Register();
			SceneManager.LoadScene((int)SceneEnum.Splash);
			CommandLoop loop = new CommandLoop(TextWriter.Null);
			Run(loop, commands);
			return loop;
		}

		/// <summary>
		/// A new player booted to the terms pop-up, terms accepted and the intro story played,
		/// frames more into LVL_0001.
		/// </summary>
		public static CommandLoop PlayFirstLevel(int frames)
		{
			return NewPlayer("frames 240", "press UITermsAndPolicyController.Accept", "frames 500", "frames " + frames);
		}

		/// <summary>
		/// Runs the commands; returns the pop-ups dismissed meanwhile (the purchase success pop-up
		/// closes by itself).
		/// </summary>
		public static List<Ben10PopUpManager.PopUpType> Run(CommandLoop loop, params string[] commands)
		{
			List<Ben10PopUpManager.PopUpType> dismissed = new List<Ben10PopUpManager.PopUpType>();
			Action<UIManager> onDismissed = delegate (UIManager m) { dismissed.Add((Ben10PopUpManager.PopUpType)m.PopUpType); };
			PopUpManager.OnPopUpDismissed += onDismissed;
			foreach (string command in commands)
			{
				loop.Execute(command);
			}
			PopUpManager.OnPopUpDismissed -= onDismissed;
			return dismissed;
		}

		/// <summary>
		/// Steps frames as the start does (with the wall time a request to this machine needs)
		/// until the condition holds, at most max frames; tells whether it held.
		/// </summary>
		public static bool StepUntil(Func<bool> condition, int max = 1200)
		{
			for (int i = 0; i < max && !condition(); i++)
			{
				CommandLoop.Step(1);
			}
			return condition();
		}

		public static Ben10PlayerController Player
		{
			get { return Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController; }
		}

		public static Ben10PlayerStateEnum PlayerState
		{
			get { return (Ben10PlayerStateEnum)Player.ActiveStates[0].Id; }
		}

		/// <summary>
		/// Runs on until the player is past z.
		/// </summary>
		public static void RunTo(float z)
		{
			for (int i = 0; i < 2000 && Player.transform.position.z < z; i++)
			{
				CommandLoop.Step(1);
			}
		}

		/// <summary>
		/// Steps up to frames frames; true as soon as the player is in that state.
		/// </summary>
		public static bool Reaches(Ben10PlayerStateEnum state, int frames)
		{
			for (int i = 0; i < frames && PlayerState != state; i++)
			{
				CommandLoop.Step(1);
			}
			return PlayerState == state;
		}
	}
}
