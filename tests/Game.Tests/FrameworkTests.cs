using System;
using System.Collections.Generic;
using ElvaLia;
using Eltanix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules of the ElvaLia framework (issue 3) as the game joins them: profile saving, state
	/// changes, collisions, level building and pop-ups.
	/// </summary>
	public class FrameworkTests
	{
		/// <summary>
		/// The player of the game scene (no mode started), initialised with the profile and running.
		/// </summary>
		static Ben10PlayerController RunningPlayer()
		{
			TestWorld.FreshWorld(false, true);
			Ben10PlayerController player = UnityEngine.Object.FindObjectOfType<Ben10PlayerController>();
			TestWorld.LoadProfile();
			player.ChangeState((int)Ben10PlayerStateEnum.Run);
			return player;
		}

		[Fact]
		public void ProfileKeepsCoinsAndCompletedLevelsAcrossSaveAndLoad()
		{
			TestWorld.FreshWorld();
			Ben10PlayerManager players = TestWorld.LoadProfile();
			players.AddCoins(250f);
			players.AddCompleteLevel(new PlayerLevelData { Id = "LVL_0001", Stars = 2, Score = 900f });

			TestWorld.FreshWorld(true);
			Ben10PlayerManager reloaded = TestWorld.LoadProfile();

			Assert.NotSame(players, reloaded);
			Assert.Equal(250f, reloaded.Ben10Player.SoftCoins);
			Assert.Equal(2, reloaded.GetLevelPlayerData("LVL_0001").Stars);
			Assert.Equal(900f, reloaded.GetLevelPlayerData("LVL_0001").Score);
		}

		[Fact]
		public void ChangeStateCreatesTheStateOfThatIdAndFinishesTheOldOne()
		{
			Ben10PlayerController player = RunningPlayer();
			PlayerState run = player.ActiveStates[0];
			List<PlayerState> finished = new List<PlayerState>();
			Action<PlayerState> onFinished = delegate (PlayerState s) { finished.Add(s); };
			PlayerState.OnPlayerStateFinished += onFinished;
			player.ChangeState((int)Ben10PlayerStateEnum.Roll);
			PlayerState.OnPlayerStateFinished -= onFinished;

			Assert.IsType<Ben10RollPlayerState>(player.ActiveStates[0]);
			Assert.Equal((int)Ben10PlayerStateEnum.Roll, player.ActiveStates[0].Id);
			Assert.Equal(new[] { run }, finished);
			Assert.DoesNotContain(run, player.ActiveStates);
		}

		[Fact]
		public void ATriggerThePlayerRunsIntoReachesTheReceiverAndTheController()
		{
			Ben10PlayerController player = RunningPlayer();
			HoleTriggerModuleObject hole = (HoleTriggerModuleObject)Engine.Spawn(typeof(HoleTriggerModuleObject), "Hole");
			hole.DisableColliderOnCollide = true;
			BoxCollider box = hole.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(6f, 4f, 1f);
			hole.transform.position = player.transform.position + new Vector3(0f, 1f, 3f);
			List<int> started = new List<int>();
			Action<PlayerState> onStarted = delegate (PlayerState s) { started.Add(s.Id); };
			PlayerState.OnPlayerStateStarted += onStarted;
			Engine.Step(20);
			PlayerState.OnPlayerStateStarted -= onStarted;

			Assert.True(player.transform.position.z > hole.transform.position.z);
			Assert.False(box.enabled);
			Assert.Equal((int)Ben10PlayerStateEnum.Fall, started[0]);
		}

		[Fact]
		public void InitLevelBuildsTheModulesOfTheLevelDataAndRaisesLevelInitFinished()
		{
			TestWorld.FreshWorld();
			ModuleGenerator generator = (ModuleGenerator)Engine.Spawn(typeof(ModuleGenerator), "ModuleGenerator");
			GameManager game = Ben10GameManager.Instance;
			game.LevelManager.Init(true);
			game.ModulesManager.Init(true);
			generator.Init(true);
			List<LevelData> raised = new List<LevelData>();
			Action<LevelData> onFinished = delegate (LevelData l) { raised.Add(l); };
			ModuleGenerator.OnLevelInitFinished += onFinished;
			generator.InitLevel("LVL_0001");
			ModuleGenerator.OnLevelInitFinished -= onFinished;

			Assert.Single(raised);
			Assert.Equal("LVL_0001", raised[0].Id);
			Assert.Equal(new[] { "M_Forest_Start_0001", "M_Forest_Generic_0001", "M_Forest_End_0001" }, generator.ActiveModules.ConvertAll(m => m.name));
			Assert.Equal(new Vector3(0f, 0f, 30f), generator.ActiveModules[1].transform.position);
			Assert.Equal(10, generator.ActiveModules[0].Containers.Count);
		}

		[Fact]
		public void APopUpClosedByItsWindowIsDismissedWithTheEvent()
		{
			TestWorld.FreshWorld();
			Ben10PopUpManager popUps = Ben10GameManager.Instance.PopUpManager;
			popUps.Init(true);
			UIWindowManager shown = (UIWindowManager)popUps.Show((int)Ben10PopUpManager.PopUpType.ExitGame);
			Engine.Step(1);
			Assert.Same(shown, popUps.GetPreviousPopUp());
			List<UIManager> dismissed = new List<UIManager>();
			Action<UIManager> onDismissed = delegate (UIManager m) { dismissed.Add(m); };
			PopUpManager.OnPopUpDismissed += onDismissed;
			((UIWindowController)shown.Window).ClosePopUp();
			Engine.Step(2);
			PopUpManager.OnPopUpDismissed -= onDismissed;

			Assert.Equal(new UIManager[] { shown }, dismissed);
			Assert.Null(popUps.GetPreviousPopUp());
			Assert.False(shown.gameObject.activeSelf);
		}

		[Fact]
		public void ChangeStateToAnIdWithNoStateKeepsTheCurrentState()
		{
			Ben10PlayerController player = RunningPlayer();
			PlayerState run = player.ActiveStates[0];

			player.ChangeState((int)Ben10PlayerStateEnum.DoubleTap);

			Assert.Equal(new[] { run }, player.ActiveStates);
		}
	}
}
