/*
 * Checks two framework rules in the live game world. A player controller replaces its active state
 * with a newly created one and reports the old state as finished. The module generator turns a
 * level id into a row of placed modules and raises its init-finished event once. Both tests
 * subscribe a list-filling delegate to a static event only around the call under test.
 */
using System;
using System.Collections.Generic;
using ElvaLia;
using Eltanix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules of the ElvaLia framework as the game joins them: state changes and
	/// level building.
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
			// Switching to Run here gives the state test an old state that it can watch finish.
			player.ChangeState((int)Ben10PlayerStateEnum.Run);
			return player;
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
			// The handler is removed right after the call because the event is static and would
			// otherwise keep collecting states raised by later tests.
			PlayerState.OnPlayerStateFinished -= onFinished;

			Assert.IsType<Ben10RollPlayerState>(player.ActiveStates[0]);
			Assert.Equal((int)Ben10PlayerStateEnum.Roll, player.ActiveStates[0].Id);
			// Exactly one state finished, and it is the Run state captured before the change.
			Assert.Equal(new[] { run }, finished);
			Assert.DoesNotContain(run, player.ActiveStates);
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
			// The second module is placed 30 units along z.
			Assert.Equal(new Vector3(0f, 0f, 30f), generator.ActiveModules[1].transform.position);
			Assert.Equal(10, generator.ActiveModules[0].Containers.Count);
		}
	}
}
