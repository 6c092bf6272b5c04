using System;
using System.Collections.Generic;
using System.IO;
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The fly section of J07: Stinkfly, the flyer of the team, jumps and flies over the floor.
	/// </summary>
	public class FlyTests
	{
		static Ben10PlayerController Player
		{
			get { return UnityEngine.Object.FindObjectOfType<Ben10PlayerController>(); }
		}

		static Ben10PlayerStateEnum PlayerState
		{
			get { return (Ben10PlayerStateEnum)Player.ActiveStates[0].Id; }
		}

		[Fact]
		public void StinkflyJumpsIntoAFlightThatKeepsItsHeightOverTheFloor()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "fly-tests-" + Guid.NewGuid().ToString("N")));
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t != null && t.parent == null)
				{
					UnityEngine.Object.DestroyImmediate(t.gameObject);
				}
			}
			PlayerPrefs.SetInt("TOU_ACCEPTED", 1);
			Ben10GameManager.Instance.Ben10LevelManager.Init();
			Ben10GameManager.Instance.Ben10CharacterManager.Init();
			Ben10GameManager.Instance.Ben10PlayerManager.Init(true);
			Ben10GameManager.Instance.Ben10PlayerManager.SetTeam(new List<string> { "Stinkfly", "DiamondHead", "XLR8" });
			Ben10GameManager.Instance.Ben10PlayerManager.AddCompleteLevel(new PlayerLevelData { Id = "LVL_0001", TimesPlayed = 1, Stars = 3, Score = 1000f });
			UnityEngine.Object.DestroyImmediate(Ben10GameManager.Instance.gameObject);
			Scenes.Register();
			CommandLoop loop = new CommandLoop(TextWriter.Null);
			SceneManager.LoadScene((int)SceneEnum.Splash);
			CommandLoop.Step(200);
			loop.Execute("press Ben10GameManager.SetCurrentLevel LVL_0001");
			loop.Execute("press Ben10GameManager.TapToRun");
			CommandLoop.Step(40);
			loop.Execute("press TransformationManager.TransformIntoAlien Left");
			Assert.Equal("Stinkfly", Player.CurrentCharacter.Id);
			for (int i = 0; i < 2000 && Player.transform.position.z < 33f; i++)
			{
				CommandLoop.Step(1);
			}

			// The jump ends in the flight, which keeps the jump's height over the floor pieces
			// (and the obstacle at z 45) to the level's end.
			loop.Execute("swipe up");
			for (int i = 0; i < 20 && PlayerState != Ben10PlayerStateEnum.FlyJump; i++)
			{
				CommandLoop.Step(1);
			}
			Assert.Equal(Ben10PlayerStateEnum.FlyJump, PlayerState);
			float height = Player.transform.position.y;
			Assert.True(height > 2f);
			CommandLoop.Step(100);
			Assert.Equal(Ben10PlayerStateEnum.FlyJump, PlayerState);
			Assert.Equal(height, Player.transform.position.y, 2);
			Assert.True(Player.transform.position.z > 55f);
		}
	}
}
