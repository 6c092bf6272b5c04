/*
 * These tests play levels through the TestWorld helpers and the command loop: a level is started
 * with PlayFirstLevel, PassTutorials or RunLevel, then "frames N" steps the game and "press
 * Type.Method" works a button. The results are read from the text of CommandLoop.State() (popup=,
 * player=, lane=, level=) and from the game's managers.
 */
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// The end of a run as a new player plays it from the start's scenes and commands: level
	/// complete, death and continue, pause, the gameplay HUD and the experience screen.
	/// </summary>
	public class LevelEndTests
	{
		[Fact]
		public void ARunToTheLevelsEndCompletesItSavesCoinsAndStarsAndNextGoesOnToLevel2()
		{
			CommandLoop loop = PlayFirstLevel(400);
			Assert.Contains("popup=LevelComplete", CommandLoop.State());
			float runCoins = Ben10GameManager.Instance.Ben10ScoreManager.Coins;
			// The level's coin goal is 5, the goal the HUD test checks against, so the run must at
			// least reach it.
			Assert.True(runCoins >= 5);
			// The profile's soft coins equal the run's coins only if the profile held none before
			// the run.
			Assert.Equal(runCoins, Ben10GameManager.Instance.Ben10PlayerManager.Player.SoftCoins);

			// The 700 frames let LVL_0002 load after Next.
			Run(loop, "press UILevelCompleteController.Next", "frames 700");

			PlayerLevelData saved = Ben10GameManager.Instance.Ben10PlayerManager.GetLevelPlayerData("LVL_0001");
			Assert.Equal(3, saved.Stars);
			// The saved score is ten coins' worth per coin, so 5 coins save a score of 50, the
			// same "coins=5 score=50" that the state line shows in a run.
			Assert.Equal(runCoins * 10f, saved.Score);
			Assert.Contains("level=LVL_0002", CommandLoop.State());
		}

		[Fact]
		public void ADeathOffersToContinueForALifeFromTheCheckpointAndWithNoLivesTheLevelIsLost()
		{
			CommandLoop loop = PlayFirstLevel(100);
			Player.Die();
			Run(loop, "frames 60");
			Assert.Contains("popup=ContinueGame", CommandLoop.State());

			// Continuing spends a life, which leaves two.
			Run(loop, "press UI_ContinueGameController.ContinueLevel", "frames 100");
			Assert.Contains("player=Run", CommandLoop.State());
			Assert.Equal(2, Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives);
			// The respawn lies past z 60, so the run goes on from the checkpoint rather than from
			// the level's start.
			Assert.True(Player.transform.position.z > 60f);

			// Taking the two remaining lives means the next death has no continue to offer.
			Ben10GameManager.Instance.Ben10PlayerManager.LoseLives(2);
			Player.Die();
			Run(loop, "frames 60");
			Assert.Contains("popup=LevelLost", CommandLoop.State());
			// Retry reloads the same level from its start.
			Run(loop, "press UILevelLostController.Retry", "frames 200");
			Assert.Contains("level=LVL_0001 player=Run", CommandLoop.State());
		}

		[Fact]
		public void ADeathInASideLaneContinuesInTheCheckpointsLane()
		{
			CommandLoop loop = PassTutorials();
			// PassTutorials leaves the player in side lane 1 (x -3).
			Assert.Contains("lane=1", CommandLoop.State());
			Player.Die();
			Run(loop, "frames 60", "press UI_ContinueGameController.ContinueLevel", "frames 100");

			// The checkpoint sits in the middle lane, lane 2, whose x is 0.
			Assert.Contains("player=Run lane=2", CommandLoop.State());
			Assert.Equal(0f, Player.transform.position.x, 1);
		}

		[Fact]
		public void ALevelLostAfterAChestWasCollectedPaysNoChest()
		{
			CommandLoop loop = RunLevel("LVL_0004");
			// StepUntil steps frames until the score manager holds a collected chest.
			Assert.True(StepUntil(() => Ben10GameManager.Instance.Ben10ScoreManager.ChestsCollected.Count > 0));
			Player.Die();
			// Retry on the continue pop-up gives up the continue and loses the level.
			Run(loop, "frames 60", "press UI_ContinueGameController.Retry");
			// With the level lost, neither the chest nor the run's coins reach the profile, so it
			// still holds 0.
			Assert.Contains("profile_coins=0 popup=LevelLost", CommandLoop.State());
		}

		[Fact]
		public void AContinueOnABossLevelRunsOnFromTheRespawnModuleAndItsEndGoesOnToTheNextLevel()
		{
			CommandLoop loop = RunLevel("LVL_0060");
			Run(loop, "frames 40", "press UITutorialBooster.OpenBoosters", "press UITutorialBooster.SelectBooster", "press UITutorialBooster.SelectRun");
			RunTo(60f);
			// The Shield that the booster picker's tutorial chose takes the first death.
			Player.Die();
			Player.Die();
			Run(loop, "frames 60", "press UI_ContinueGameController.ContinueLevel", "frames 100");

			Assert.Contains("level=LVL_0060 player=Run", CommandLoop.State());
			// Past z 80 is the boss level's respawn module, not the level's start.
			Assert.True(Player.transform.position.z > 80f);
			// Run returns the pop-up types opened while it stepped, so this asserts that the
			// booster pop-up opens again after the continue.
			Assert.Contains(Ben10PopUpManager.PopUpType.BoosterPopUp, Run(loop, "frames 80"));
			Assert.True(StepUntil(() => CommandLoop.State().Contains("popup=LevelComplete")));
			// This level's end opens the daily challenge after Next; it is closed with false
			// before LVL_0061 loads.
			Run(loop, "press UILevelCompleteController.Next", "press UIDailyChallengeController.ClosePopUp false", "frames 400");
			Assert.Contains("level=LVL_0061 player=Run", CommandLoop.State());
		}

		[Fact]
		public void PauseFromTheHudOrTheBackgroundStopsTheRunContinueResumesItAndQuittingWithBoostersAsksFirst()
		{
			CommandLoop loop = PlayFirstLevel(40);
			Run(loop, "press UIHUDGameplay.Pause");
			// z is read before any frame runs, so an equal z 40 frames later shows that nothing
			// moved while paused.
			float z = Player.transform.position.z;
			Run(loop, "frames 40");
			Assert.Contains("popup=Pause", CommandLoop.State());
			Assert.True(Ben10GameManager.Instance.IsPaused);
			Assert.Equal(z, Player.transform.position.z);

			Run(loop, "press UIPauseController.Continue", "frames 20");
			Assert.False(Ben10GameManager.Instance.IsPaused);
			Assert.True(Player.transform.position.z > z);

			// Sending the app to the background and back opens the pause pop-up by itself.
			Run(loop, "background on", "background off");
			Assert.Contains("popup=Pause", CommandLoop.State());
			// An active booster is what makes going to the menu ask first.
			Player.ActiveBoosters.Add("booster_shield");
			Run(loop, "press UIPauseController.GoToMenu");
			Assert.Contains("popup=QuitWithBoosters", CommandLoop.State());
			Run(loop, "press UIQuitWithBoosters.QuitRestart", "frames 300");
			Assert.Contains("mode=Menu", CommandLoop.State());
		}

		[Fact]
		public void TheHudShowsTheRunsScoreCoinsAndGoalProgress()
		{
			PlayFirstLevel(100);
			UIHUDGameplay hud = UnityEngine.Object.FindObjectOfType<UIHUDGameplay>();
			Ben10ScoreManager score = Ben10GameManager.Instance.Ben10ScoreManager;

			Assert.True(score.Coins > 0);
			// The HUD shows only the integer part of the coins.
			Assert.Equal(((int)score.Coins).ToString(), hud.ScoreboardController.Coins.CoinsText.text);
			Assert.Equal(score.GetUIScore(), hud.ScoreboardController.Score.ScoreText.text);
			// The multiplier is shown as a percent: a multiplier of 1 reads "100%".
			Assert.Equal(score.GetRealScoreMultiplier() * 100 + "%", hud.ScoreboardController.Coins.Multiplier.MultiplierText.text);
			UIWinConditionController coinsGoal = hud.WinConditionsController.GetWinConditions()[0];
			Assert.IsType<UIHUDCoinsWinConditionController>(coinsGoal);
			// The coins goal reports met exactly when the run holds 5 coins or more.
			Assert.Equal(score.Coins >= 5, coinsGoal.CheckWinCondition());
		}

		[Fact]
		public void TheExperienceScreenAddsTheRunsExperienceAndUpgradesTheReadyAlienAndOmnitrix()
		{
			CommandLoop loop = PlayFirstLevel(400);
			// The omnitrix is a point short of its next level (100).
			Ben10GameManager.Instance.OmnitrixManager.AddExperience(99f);
			PlayerOmnitrixData omnitrix = Ben10GameManager.Instance.OmnitrixManager.GetPlayerOmnitrixLevelData();
			// The data object is kept, so the later check reads the same object after the screen
			// adds to it.
			float before = omnitrix.Exp;
			// The run's score, all of it made by the main character, is its experience score once.
			Assert.Equal(Ben10GameManager.Instance.Ben10ScoreManager.Score, Singleton<ExperienceManager>.Instance.GetCharacterScore("Eltanix"));

			// FourArms gets enough experience to be ready for level 2, which the upgrade below
			// confirms.
			Ben10GameManager.Instance.Ben10CharacterManager.AddExperience(150f, "FourArms");
			Ben10GameManager.Instance.GoToExperienceScreen();
			Run(loop, "frames 100");

			Assert.Contains("popup=ExperienceReceived", CommandLoop.State());
			Assert.True(omnitrix.Exp > before);
			Assert.True(UnityEngine.Object.FindObjectOfType<UILevelCompleteExperienceController>().OmnitrixAvatar.IsReadyToUpgrade);
			Run(loop, "press UILevelCompleteExperienceController.UpgradeCharacters");
			Assert.Contains("popup=UpgradeItemComplete", CommandLoop.State());
			// 99 points plus the run's experience pass 100, so the upgrade takes the omnitrix to
			// level 2.
			Assert.Equal(2, Ben10GameManager.Instance.OmnitrixManager.GetPlayerOmnitrixLevelData().Level);
			Assert.Equal(2, Ben10GameManager.Instance.PlayerManager.GetPlayerCharacter("FourArms").Level);
		}

		[Fact]
		public void TheExperienceScreenCountsAPointForAScoreUnder100()
		{
			CommandLoop loop = PlayFirstLevel(60);
			// A short run of 60 frames keeps the score between 1 and 99.
			Assert.InRange(Ben10GameManager.Instance.Ben10ScoreManager.Score, 1f, 99f);
			Ben10GameManager.Instance.GoToExperienceScreen();
			Run(loop, "frames 150");

			// Even a score under 100 is shown as one experience point.
			Assert.Equal("+1", UnityEngine.Object.FindObjectOfType<UILevelCompleteExperienceController>().ExperienceController.Result.text);
		}
	}
}
