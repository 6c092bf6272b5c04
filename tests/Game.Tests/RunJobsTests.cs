using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using ElvaLia;
using Eltanix;
using Start;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// The run jobs as a player plays them through the command loop: moving (J07), collecting
	/// (J08), obstacles (J09) and the level actions and gesture tutorials (J12). LVL_0003 carries
	/// the gesture tutorials, the walls and the obstacles.
	/// </summary>
	public class RunJobsTests
	{
		/// <summary>
		/// A fresh world with a new profile, terms accepted and the intro story played, at the start
		/// of the run on LVL_0001 (or a returning player who has the level given unlocked, at the
		/// start of its run).
		/// </summary>
		static CommandLoop StartRun(string levelId = null)
		{
			return levelId != null ? RunLevel(levelId) : NewPlayer("frames 100", "press UITermsAndPolicyController.Accept", "frames 470");
		}

		/// <summary>
		/// What the game logs while the commands run.
		/// </summary>
		static string Log(CommandLoop loop, params string[] commands)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				Run(loop, commands);
			}
			finally
			{
				Console.SetOut(console);
			}
			return log.ToString();
		}

		[Fact]
		public void SwipesChangeLaneJumpDoubleJumpRollAndRunOnWalls()
		{
			CommandLoop loop = StartRun();
			RunTo(31f);
			Run(loop, "swipe left", "frames 20");
			Assert.Equal(1, Player.Data.ActualLane);
			Assert.Equal(-3f, Player.transform.position.x, 2);

			// Each state the player goes through, as it starts.
			List<Ben10PlayerStateEnum> states = new List<Ben10PlayerStateEnum>();
			Action<ElvaLia.PlayerState> started = delegate (ElvaLia.PlayerState state) { states.Add((Ben10PlayerStateEnum)state.Id); };
			ElvaLia.PlayerState.OnPlayerStateStarted += started;
			Run(loop, "swipe down");
			Assert.True(Reaches(Ben10PlayerStateEnum.Run, 40));
			Run(loop, "swipe up");
			Assert.Equal(Ben10PlayerStateEnum.Jump, PlayerState);
			Run(loop, "swipe up", "frames 60");
			Assert.Equal(0f, Player.transform.position.y, 2);

			// Down in the air drops to the ground and rolls on.
			Run(loop, "swipe up", "frames 2", "swipe down");
			Assert.True(Reaches(Ben10PlayerStateEnum.Run, 40));
			ElvaLia.PlayerState.OnPlayerStateStarted -= started;
			Assert.Equal(new[] { Ben10PlayerStateEnum.Roll, Ben10PlayerStateEnum.Run, Ben10PlayerStateEnum.Jump, Ben10PlayerStateEnum.DoubleJump, Ben10PlayerStateEnum.Fall, Ben10PlayerStateEnum.FastFall, Ben10PlayerStateEnum.Run,
				Ben10PlayerStateEnum.Jump, Ben10PlayerStateEnum.Drop, Ben10PlayerStateEnum.Roll, Ben10PlayerStateEnum.Run }, states);

			// LVL_0003: into the plain wall the player bounces back; into the wall-run wall it runs
			// on the wall, then comes down to the track.
			loop = PassTutorials();
			Run(loop, "swipe right", "frames 5", "swipe right");
			Assert.True(Reaches(Ben10PlayerStateEnum.ReturnToTrackLeft, 20));
			Assert.True(Reaches(Ben10PlayerStateEnum.Run, 40));
			Assert.Equal(2, Player.Data.ActualLane);
			RunTo(85f);
			Run(loop, "swipe right");
			Assert.True(Reaches(Ben10PlayerStateEnum.WallRunRight, 20));
			Run(loop, "frames 10");
			Assert.True(Player.transform.position.y > 1f);
			Assert.True(Reaches(Ben10PlayerStateEnum.Run, 80));
			Assert.Equal(2, Player.Data.ActualLane);
		}

		[Fact]
		public void CoinsScoreAndGiveALifeAndABrokenBoxPaysOnceWhileItsCoinsFlyToThePlayer()
		{
			CommandLoop loop = StartRun();
			Run(loop, "frames 120");
			Ben10ScoreManager score = Ben10GameManager.Instance.Ben10ScoreManager;
			Assert.Equal(5f, score.Coins);
			Assert.Contains("coins=5 score=50 ", CommandLoop.State());

			float lives = Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives;
			score.CollectCoins(120f, 1);
			Assert.Equal(lives + 1, Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives);

			loop = PassTutorials();
			RunTo(112f);
			Ben10DestructibleBoxController box = UnityEngine.Object.FindObjectOfType<Ben10DestructibleBoxController>();
			float coins = Ben10GameManager.Instance.Ben10ScoreManager.Coins;
			box.GetHurt(1);
			Assert.Equal(coins + Ben10DestructibleBoxController.COINS_FOR_DESTROY, Ben10GameManager.Instance.Ben10ScoreManager.Coins);
			Run(loop, "frames 10");
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<Ben10Coin>(), c => c.name == "MO_BoxCoin(Clone)");

			// The coins the box throws fly to the player and add nothing when they arrive.
			Run(loop, "frames 40");
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Ben10Coin>(), c => c.name == "MO_BoxCoin(Clone)");
			Assert.Equal(coins + Ben10DestructibleBoxController.COINS_FOR_DESTROY, Ben10GameManager.Instance.Ben10ScoreManager.Coins);
		}

		[Fact]
		public void AnEquippedCoinsItemMultipliesTheRunsCoins()
		{
			CommandLoop loop = StartRun();
			ItemsManager.Instance.Init(false);
			Ben10GameManager.Instance.Ben10PlayerManager.GetPlayerCharacter(Scenes.MAIN_CHARACTER_ID).Inventory.Add("Coin1");
			StepUntil(delegate { return UnityEngine.Object.FindObjectOfType<UILevelCompleteController>() != null; }, 2000);
			Run(loop, "press UILevelCompleteController.Retry", "frames 150");

			Assert.IsType<CoinsCollectibleItem>(UnityEngine.Object.FindObjectOfType<GameItem>());
			Assert.Equal(5f * 1.1f, Ben10GameManager.Instance.Ben10ScoreManager.Coins, 3);
		}

		[Fact]
		public void AHitLosesALifeBlinkingTheLastOneOrABarrierKillsAndAHoleDropsThePlayer()
		{
			// The falling rock falls (and shakes the camera) when the player comes within 40.
			CommandLoop loop = PassTutorials();
			bool shaken = false;
			for (int i = 0; i < 2000 && Player.transform.position.z < 117f; i++)
			{
				CommandLoop.Step(1);
				shaken |= Camera.main.GetComponent<CameraShake>().enabled;
			}
			Assert.True(shaken);

			// To lane 3: the side attack breaks the box, whose 10 coins count at once, then the
			// rock hurts; the barrier kills, with no exception, and the continue pop-up opens.
			Run(loop, "swipe right", "frames 10", "swipe right");
			Assert.True(Reaches(Ben10PlayerStateEnum.RightHitBoxAttack, 20));
			Assert.Contains("coins=15 score=150", CommandLoop.State());
			Assert.True(Reaches(Ben10PlayerStateEnum.LoseLife, 80));
			Assert.Equal(2, Player.Data.Lives);
			Assert.True(Reaches(Ben10PlayerStateEnum.Run, 60));
			string log = Log(loop, "frames 200");
			Assert.Equal(Ben10PlayerStateEnum.Die, PlayerState);
			Assert.Contains("Show UI_Popup_ContinueGame", log);
			Assert.DoesNotContain("Exception", log);

			// Lane 1: the hole drops the player, who dies there with no exception.
			loop = PassTutorials();
			RunTo(121f);
			Run(loop, "frames 30");
			Assert.Equal(2, Player.Data.Lives);
			RunTo(140f);
			log = Log(loop, "frames 200");
			Assert.True(Player.transform.position.y < 0f);
			Assert.DoesNotContain("Exception", log);
			Assert.Contains("player=Die", CommandLoop.State());
			Assert.Contains("popup=ContinueGame", CommandLoop.State());
		}

		[Fact]
		public void Level1StartsWithoutInputAndATutorialStepWaitsForItsGesture()
		{
			CommandLoop loop = StartRun();
			Run(loop, "swipe left");
			Assert.Equal(2, Player.Data.ActualLane);
			RunTo(31f);
			Run(loop, "swipe left");
			Assert.Equal(1, Player.Data.ActualLane);

			loop = StartRun("LVL_0003");
			Run(loop, "frames 150");
			float z = Player.transform.position.z;
			Run(loop, "frames 40", "swipe right", "swipe up");
			Assert.True(Ben10GameManager.Instance.IsPaused);
			Assert.Equal(z, Player.transform.position.z);
			Assert.Equal(2, Player.Data.ActualLane);

			Run(loop, "swipe left", "frames 20");
			Assert.False(Ben10GameManager.Instance.IsPaused);
			Assert.Equal(1, Player.Data.ActualLane);
			Assert.True(Player.transform.position.z > z);
		}

		[Fact]
		public void AJumpTurnedIntoALaneChangeRisesOnlyToTheJumpsHeightAndLandsInTheNewLane()
		{
			CommandLoop loop = StartRun();
			RunTo(31f);
			Run(loop, "swipe up", "swipe left");
			Assert.Equal(Ben10PlayerStateEnum.JumpChangeLaneLeft, PlayerState);
			float planned = Player.Data.JumpDestinationHeight;
			float highest = 0f;
			for (int i = 0; i < 40; i++)
			{
				CommandLoop.Step(1);
				highest = Mathf.Max(highest, Player.transform.position.y);
			}

			Assert.Equal(2.5f, planned);
			Assert.InRange(highest, planned - 0.05f, planned + 0.01f);
			Assert.True(Reaches(Ben10PlayerStateEnum.Run, 40));
			Assert.Equal(1, Player.Data.ActualLane);
			Assert.Equal(-3f, Player.transform.position.x, 2);
			Assert.Equal(0f, Player.transform.position.y, 2);
		}
	}
}
