/*
 * Boots a returning player into the menu and walks the store, in-app packs, boosters, team,
 * upgrades and chests through pressed buttons and typed keys, then checks the profile and the
 * pop-up in front. MenuAsReturningPlayer builds the profile and launches the game. Profile and
 * Front read the current world's player data and top pop-up, so each must be read after the
 * commands it checks. The level 10 tests share UpToLevel10 and StartLevel10. The press tests
 * capture the command loop's refusal lines in a StringWriter and compare them one per line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using com.amazon.device.iap.cpt;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// The meta jobs as a returning player runs them from the menu, through the start's scenes and
	/// commands: store with coins, in-app purchase, boosters, team and upgrades, chests and the
	/// chest test keys.
	/// </summary>
	public class MetaJobsTests
	{
		/// <summary>
		/// A returning player in the menu: the profile (first level done, 500 coins, one hard
		/// coin, terms accepted, plus what the test adds) is written through the game's own save
		/// path in a world of its own, then the game boots from the splash scene.
		/// </summary>
		static CommandLoop MenuAsReturningPlayer(Action<Ben10PlayerManager> profile = null)
		{
			FreshWorld();
			Ben10PlayerManager players = LoadProfile();
			players.AddCoins(500f);
			players.AddHardCoins(1f);
			players.AddCompleteLevel(new PlayerLevelData { Id = "LVL_0001", Stars = 3 });
			// The test's own changes run after the base profile is built, so they can take back
			// what it added, as one test removes the hard coin.
			if (profile != null)
			{
				profile(players);
			}
			PlayerPrefs.SetInt(Ben10SplashManager.TOU_ACCEPTED, 1);

			FreshWorld(true);
			return Launch(200);
		}

		/// <summary>
		/// Read afresh on each use, so it reflects the player data of whichever world is currently
		/// running.
		/// </summary>
		static Ben10PlayerData Profile
		{
			get { return Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player; }
		}

		static Ben10PopUpManager.PopUpType Front()
		{
			UIManager front = Ben10GameManager.Instance.PopUpManager.GetPreviousPopUp();
			// When the pop-up manager returns null this reports None, which the tests compare
			// against to mean an empty screen.
			return front != null ? (Ben10PopUpManager.PopUpType)front.PopUpType : Ben10PopUpManager.PopUpType.None;
		}

		[Fact]
		public void StoreBuysTheItemWithCoinsThenRefusesItWhenTheCoinsAreShort()
		{
			CommandLoop loop = MenuAsReturningPlayer();
			List<Ben10PopUpManager.PopUpType> closed = Run(loop, "press UIHUDMenu.ShowStore", "press UIStoreItem.SelectItemInfo", "press UIStoreItemDetailsController.BuyItem");

			// Starting from 500 coins, one Charge1 leaves 200, so the item costs 300.
			Assert.Equal(200f, Profile.SoftCoins);
			Assert.Equal(new[] { Ben10PopUpManager.PopUpType.StoreItemDetails, Ben10PopUpManager.PopUpType.StoreItemBuySuccess }, closed);
			Assert.Equal(1, Ben10GameManager.Instance.Ben10PlayerManager.GetItemInventory("Charge1").MaxUsages);

			Run(loop, "press UIStoreItem.SelectItemInfo", "press UIStoreItemDetailsController.BuyItem");
			UIStoreItemDetailsController details = UnityEngine.Object.FindObjectOfType<UIStoreItemDetailsController>();

			// The second buy needs 300 but only 200 are left, so the coins are untouched, the
			// details stay in front with the buy button off, and the go-to-store button is shown.
			Assert.Equal(200f, Profile.SoftCoins);
			Assert.Equal(Ben10PopUpManager.PopUpType.StoreItemDetails, Front());
			Assert.False(details.ButtonBuy.enabled);
			Assert.True(details.ButtonGoToStore.gameObject.activeSelf);
			// Exactly one parented store item for Charge1 remains after the purchase.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<UIStoreItem>(), c => c.ParentController != null && c.StoreItemData.Id == "Charge1");
		}

		[Fact]
		public void ARealMoneyPackIsAnsweredUnpaidShowsThePurchaseFailAndGrantsNothing()
		{
			CommandLoop loop = MenuAsReturningPlayer();
			Run(loop, "press UIHUDMenu.ShowStore", "press UIStoreController.ShowInApps", "press UIStoreItem.SelectItemInfo", "press UIStoreItemDetailsController.BuyItem");

			Assert.Equal("coins_02", Ben10StoreManager.Instance.GetSelectedItemData().Id);
			Assert.Equal(Ben10PopUpManager.PopUpType.PurchaseFail, Front());
			// A failed purchase leaves the 500 coins as they were.
			Assert.Equal(500f, Profile.SoftCoins);
		}

		[Fact]
		public void GoingToTheStoreFromTheBuyExperienceScreenOpensItOnTheHardCoinsPackWhosePurchaseFailsUnpaid()
		{
			// Removing the only hard coin leaves none, so the improve path ends at the store.
			CommandLoop loop = MenuAsReturningPlayer(delegate (Ben10PlayerManager p) { p.RemoveHardCoins(1f); });
			Run(loop, "press UIHUDMenu.ShowTeam", "press UIHUDTeamSectionController.ShowTeamMemberDetails 2", "press UIImproveAlienController.BuyImprove", "press UIUpgradeItemDetailsController.OpenStore");
			Assert.EndsWith("popup=- menu=Store", CommandLoop.State());

			Run(loop, "press UIStoreItem#hardcoins_01.SelectItemInfo", "press UIStoreItemDetailsController.BuyItem");
			Assert.Equal(Ben10PopUpManager.PopUpType.PurchaseFail, Front());
			Assert.Equal(0f, Profile.HardCoins);
		}

		[Fact]
		public void ARealMoneyPackThatTheBillingAnswersPaidIsGranted()
		{
			// The billing test switch is set only for this launch and cleared in the finally
			// block, so later tests still get unpaid answers even if this one throws.
			AmazonIapV2Impl.AnswerPaidForTests = true;
			List<Ben10PopUpManager.PopUpType> closed;
			try
			{
				CommandLoop loop = MenuAsReturningPlayer();
				closed = Run(loop, "press UIHUDMenu.ShowStore", "press UIStoreController.ShowInApps", "press UIStoreItem.SelectItemInfo", "press UIStoreItemDetailsController.BuyItem");
			}
			finally
			{
				AmazonIapV2Impl.AnswerPaidForTests = false;
			}

			// The paid pack lifts the coins from 500 to 2000, a grant of 1500.
			Assert.Equal(2000f, Profile.SoftCoins);
			Assert.Contains(Ben10PopUpManager.PopUpType.StoreItemBuySuccess, closed);
		}

		[Fact]
		public void TheStoreAskedForByAnItemsDetailsInARunOpensInTheMenu()
		{
			CommandLoop loop = RunLevel("LVL_0002");
			// The item is selected and its details pop-up is shown directly, so the test starts
			// from inside a running level.
			Ben10StoreManager.Instance.SelectItem("Shield", false);
			Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.StoreItemDetails, false);
			Run(loop, "press UIStoreItemDetailsController.OpenStore", "frames 300");
			Assert.EndsWith("popup=- menu=Store", CommandLoop.State());
		}

		/// <summary>
		/// A profile with the levels before LVL_0010 done and the config its game cached from the
		/// server, whose top level is LVL_0010: the map's tenth base, a level whose run
		/// opens the booster pop-up.
		/// </summary>
		static void UpToLevel10(Ben10PlayerManager players)
		{
			// Levels 2 through 9 are added here, because LVL_0001 is already completed by the base
			// profile.
			for (int level = 2; level < 10; level++)
			{
				players.AddCompleteLevel(new PlayerLevelData { Id = Ben10LevelManager.Instance.GetLevelIdFromNumber(level), Stars = 3 });
			}
			// Replacing LVL_0005 with LVL_0010 in the bundled config raises its top level.
			string config = Resources.Load<TextAsset>("Files/JSon/config").text.Replace("LVL_0005", "LVL_0010");
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), config);
		}

		static void StartLevel10(CommandLoop loop)
		{
			Run(loop, "press UIHUDMenu.ShowMap", "press MapBase#LVL_0010.Select", "press UILevelInfoController.StartLevel");
			// The second argument bounds the wait, and the booster pop-up must be in front by
			// then.
			Assert.True(StepUntil(() => Front() == Ben10PopUpManager.PopUpType.BoosterPopUp, 100));
			Assert.Contains("level=LVL_0010", CommandLoop.State());
		}

		static bool OmnitrixShown()
		{
			return UnityEngine.Object.FindObjectOfType<UIHUDGameplay>().OmnitrixController.gameObject.activeSelf;
		}

		[Fact]
		public void TheBoosterPopUpOpensAsARunStartsClosesByItselfAfter3SecondsAndThenTheOmnitrixShows()
		{
			// This test sets UI_Gameplay_Boosters; the booster test below omits it and finds the
			// booster tutorial in course instead.
			CommandLoop loop = MenuAsReturningPlayer(delegate (Ben10PlayerManager p) { UpToLevel10(p); PlayerPrefs.SetInt("UI_Gameplay_Boosters", 1); });
			StartLevel10(loop);
			Assert.False(OmnitrixShown());

			Run(loop, "frames 100");
			Assert.Equal(Ben10PopUpManager.PopUpType.BoosterPopUp, Front());
			// The pop-up is still in front after 100 frames, closes within the next 60, and after
			// that the omnitrix shows.
			Assert.Contains(Ben10PopUpManager.PopUpType.BoosterPopUp, Run(loop, "frames 60"));
			Assert.True(OmnitrixShown());
		}

		[Fact]
		public void PauseWhileTheBoosterPopUpIsUpShowsThePausePopUpAndContinueResumesTheRun()
		{
			CommandLoop loop = MenuAsReturningPlayer(delegate (Ben10PlayerManager p) { UpToLevel10(p); PlayerPrefs.SetInt("UI_Gameplay_Boosters", 1); });
			StartLevel10(loop);
			Run(loop, "press UIHUDGameplay.Pause");
			Assert.Equal(Ben10PopUpManager.PopUpType.Pause, Front());
			float z = Player.transform.position.z;

			Run(loop, "frames 100");
			// With pause pressed over the booster pop-up, 100 frames pass without the player
			// moving.
			Assert.Equal(z, Player.transform.position.z);
			Run(loop, "press UIPauseController.Continue", "frames 20");
			Assert.True(Player.transform.position.z > z);
		}

		[Fact]
		public void ABoosterChosenAtTheStartOfARunIsTakenFromTheProfileAndSavesThePlayerFromDeath()
		{
			CommandLoop loop = MenuAsReturningPlayer(UpToLevel10);
			StartLevel10(loop);
			Assert.True(UnityEngine.Object.FindObjectOfType<UITutorialBooster>().InCourse);
			Run(loop, "press UITutorialBooster.SelectRun", "press UITutorialBooster.OpenBoosters", "frames 200");
			// The game stays paused while the booster picker is open.
			Assert.True(Ben10GameManager.Instance.IsPaused);
			Run(loop, "press UITutorialBooster.SelectBooster", "press UITutorialBooster.SelectRun", "frames 20");
			Ben10PlayerController player = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController;

			Assert.False(Ben10GameManager.Instance.IsPaused);
			Assert.Equal(Ben10PopUpManager.PopUpType.None, Front());
			Assert.True(OmnitrixShown());
			// The chosen Shield is taken from the profile's stock, leaving none, and it is active
			// in both the player and the booster manager.
			Assert.Equal(0, Ben10GameManager.Instance.PlayerManager.GetPlayerBooster("Shield").Amount);
			Assert.Equal(new[] { "Shield" }, player.ActiveBoosters);
			Assert.Equal("Shield", Singleton<BoosterManager>.Instance.ActiveBoosters.Single().Id);

			player.Die();

			Assert.Empty(player.ActiveBoosters);
			// The Shield absorbs the death: it is used up, and the player's first state is not
			// Die.
			Assert.NotEqual((int)Ben10PlayerStateEnum.Die, player.ActiveStates[0].Id);
		}

		[Fact]
		public void TeamSelectionsTutorialSavesItsAlienAndItemAnItemUnequipsAndUpgradesRaiseAlienAndOmnitrixLevels()
		{
			// One use of Attack1 gives the tutorial an item to equip, and 150 experience readies
			// FourArms for the improve.
			CommandLoop loop = MenuAsReturningPlayer(delegate (Ben10PlayerManager p) { p.GetItemInventory("Attack1").MaxUsages = 1; Ben10GameManager.Instance.Ben10CharacterManager.AddExperience(150f, "FourArms"); });
			Run(loop, "press UIHUDMenu.ShowTeam", "press UIHUDTeamSectionController.SelectTeamMember 1", "press UITutorialTeamConfiguration.SelectAlien", "press UITutorialTeamConfiguration.SelectItem");

			// The tutorial placed HeatBlast in slot 1 and equipped it with Attack1.
			Assert.Equal(new[] { "FourArms", "HeatBlast", "XLR8" }, Profile.Team);
			Assert.Equal(new[] { "Attack1" }, Ben10GameManager.Instance.PlayerManager.GetPlayerCharacter("HeatBlast").Inventory);

			Run(loop, "press UIHUDTeamSelectionController.SelectItem Attack1", "press UIHUDTeamSelectionController.ClosePopUp false", "press UIHUDTeamSectionController.ShowTeamMemberDetails 0", "press UIImproveAlienController.ImproveAlien");

			Assert.Empty(Ben10GameManager.Instance.PlayerManager.GetPlayerCharacter("HeatBlast").Inventory);
			// Unequipping returns the item to the inventory with its one use.
			Assert.Equal(1, Ben10GameManager.Instance.Ben10PlayerManager.GetItemInventory("Attack1").MaxUsages);
			Assert.Equal(2, Ben10GameManager.Instance.PlayerManager.GetPlayerCharacter("FourArms").Level);

			Run(loop, "press UIImproveAlienController.GoBack", "press UIHUDTeamSectionController.SelectOmnitrix", "press UIImproveOmnitrixController.BuyImproveOmnitrix", "press UIUpgradeItemDetailsController.BuyUpgrade");

			Assert.Equal(2, Profile.Omnitrix.Level);
			// The omnitrix upgrade spent the single hard coin.
			Assert.Equal(0f, Profile.HardCoins);
			Assert.Equal(Ben10PopUpManager.PopUpType.UpgradeItemComplete, Front());
		}

		[Fact]
		public void APressReachesOnlyAButtonThatIsShownAndABadArgumentChangesNothing()
		{
			MenuAsReturningPlayer();
			System.IO.StringWriter output = new System.IO.StringWriter();
			// A new loop writing to the StringWriter collects the refusals; six commands give
			// three lines, so only refused presses write there, one line each.
			Run(new CommandLoop(output), "press Ben10PlayerManager.AddCoins 5000", "press UIHUDMenu.ShowTeam", "press UIHUDTeamSectionController.ShowTeamMemberDetails lots",
				"press UIHUDTeamSectionController.ShowTeamMemberDetails 0", "press UIImproveAlienController.ImproveAlien", "press UIImproveAlienController.BuyImprove");

			Assert.Equal(new[] { "press: no button calls Ben10PlayerManager.AddCoins", "press: bad argument lots (Int32 expected)",
				"press: the button of UIImproveAlienController.ImproveAlien is hidden or disabled" }, output.ToString().Trim().Split(Environment.NewLine));
			// No refused press took effect: the coins stay at 500 and FourArms stays at level 1,
			// while the accepted BuyImprove leaves its upgrade details in front.
			Assert.Equal(500f, Profile.SoftCoins);
			Assert.Equal(1, Ben10GameManager.Instance.PlayerManager.GetPlayerCharacter("FourArms").Level);
			Assert.Equal(Ben10PopUpManager.PopUpType.UpgradeItemDetailsPopUp, Front());
		}

		[Fact]
		public void APressTakesOnlyAnArgumentAShownButtonGivesAndReachesOnlyTheScreenInFront()
		{
			MenuAsReturningPlayer();
			System.IO.StringWriter output = new System.IO.StringWriter();
			Run(new CommandLoop(output), "tap", "press UIHUDMenu.ShowTeam", "press UIHUDTeamSectionController.SelectTeamMember 7", "press UIHUDTeamSectionController.SelectTeamMember 0",
				"press UIHUDTeamSelectionController.SelectAlien HeatBlast", "press UITutorial.BackButtonTutorial", "press UIHUDTeamSelectionController.SelectAlien Nobody",
				"press UIHUDTeamSelectionController.SelectItem Nobody", "press UIHUDMenu.Run");

			Assert.Equal(new[] { "press: no shown button gives UIHUDTeamSectionController.SelectTeamMember 7", "press: the button of UIHUDTeamSelectionController.SelectAlien is not in front",
				"press: no shown button gives UIHUDTeamSelectionController.SelectAlien Nobody", "press: no shown button gives UIHUDTeamSelectionController.SelectItem Nobody",
				"press: the button of UIHUDMenu.Run is not in front" }, output.ToString().Trim().Split(Environment.NewLine));
			// The tutorial's back button marked Team_Configuration as done, while the refused
			// SelectAlien left the team unchanged.
			Assert.Equal(1, PlayerPrefs.GetInt("Team_Configuration"));
			Assert.Equal(new[] { "FourArms", "DiamondHead", "XLR8" }, Profile.Team);
			Assert.Equal(Ben10PopUpManager.PopUpType.AvatarsPopUp, Front());
		}

		[Fact]
		public void AChestCollectedInALevelIsRolledAndCreditedAtTheLevelEnd()
		{
			CommandLoop loop = MenuAsReturningPlayer();
			// The tap and the 1500 frames take the run to its end.
			Run(loop, "press UIHUDMenu.Run", "frames 100", "tap", "frames 1500");

			Assert.Equal(Ben10PopUpManager.PopUpType.LevelComplete, Front());
			ChestManager.ChestRewardData reward = Ben10GameManager.Instance.ChestManager.RewardList.Single();
			Assert.Equal("Chest_LVL2", reward.ChestId);
			Assert.Equal("coins_03", reward.Items.Single().Id);
			// The chest's coins_03 adds 200: profile coins minus the run's coins leave the
			// starting 500 plus 200.
			Assert.Equal(700f, Profile.SoftCoins - Ben10GameManager.Instance.Ben10ScoreManager.Coins);

			Run(loop, "press UILevelPrizeController.OpenPrize", "key Escape");
			// Escape leaves the reward screen in front.
			Assert.Equal(Ben10PopUpManager.PopUpType.RewardScreen, Front());

			Run(loop, "press UI_RewardScreenController.NextReward", "frames 40");
			Assert.Equal(Ben10PopUpManager.PopUpType.LevelComplete, Front());
		}

		/// <summary>
		/// LVL_0005's item chests (attack, defense, experience, recharge time) are saved to the
		/// inventory at the level's end; LVL_0006's 127 coins give a life at 120.
		/// </summary>
		[Fact]
		public void ItemChestsGoToTheSavedInventoryAnd120CoinsGiveALife()
		{
			RunLevel("LVL_0005");
			// The player is moved up to z 115 before the test steps to the end.
			Player.transform.position = new Vector3(0f, 0f, 115f);
			Assert.True(StepUntil(() => Front() == Ben10PopUpManager.PopUpType.LevelComplete));
			foreach (string item in new[] { "Attack1", "Defense1", "Exp1", "Charge1" })
			{
				// Each item must appear in the saved data_player JSON with one usage.
				Assert.Contains("{\"id\":\"" + item + "\",\"max_usages\":1,", PlayerPrefs.GetString("data_player"));
			}

			RunLevel("LVL_0006");
			Assert.True(StepUntil(() => Front() == Ben10PopUpManager.PopUpType.LevelComplete, 2000));
			Assert.Equal(127f, Ben10GameManager.Instance.Ben10ScoreManager.Coins);
			// The 127 coins pass 120, which adds a life for a total of four.
			Assert.Equal(4f, Profile.Lives);
		}

		[Fact]
		public void ChestTestKeysShowTheLevelAndDailyChallengeRewardScreens()
		{
			CommandLoop loop = MenuAsReturningPlayer();
			Run(loop, "key C");

			Assert.Equal(Ben10PopUpManager.PopUpType.RewardScreen, Front());
			// Test key C opens the reward screen for the first level's chest, and key B then opens
			// the daily challenge chest.
			Assert.Equal("Chest_LVL1", Ben10GameManager.Instance.ChestManager.RewardList.Single().ChestId);

			Run(loop, "press UI_RewardScreenController.NextReward", "key B");

			Assert.Equal(Ben10PopUpManager.PopUpType.DailyChallengeReward, Front());
			Assert.Equal("chest_dailyChallenge", Ben10GameManager.Instance.ChestManager.RewardList.Single().ChestId);
		}
	}
}
