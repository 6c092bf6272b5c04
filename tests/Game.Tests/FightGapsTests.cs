using System;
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
	/// Gaps left in the fight jobs: the side attack on an attacking enemy (J10).
	/// </summary>
	public class FightGapsTests
	{
		/// <summary>
		/// A returning player (terms accepted, LVL_0001 completed) running the level given, as
		/// the level info starts it.
		/// </summary>
		static CommandLoop Run(string levelId)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "fight-gaps-" + Guid.NewGuid().ToString("N")));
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
			Ben10GameManager.Instance.Ben10PlayerManager.AddCompleteLevel(new PlayerLevelData { Id = "LVL_0001", TimesPlayed = 1, Stars = 3, Score = 1000f });
			UnityEngine.Object.DestroyImmediate(Ben10GameManager.Instance.gameObject);

			Scenes.Register();
			CommandLoop loop = new CommandLoop(TextWriter.Null);
			SceneManager.LoadScene((int)SceneEnum.Splash);
			CommandLoop.Step(200);
			loop.Execute("press Ben10GameManager.SetCurrentLevel " + levelId);
			loop.Execute("press Ben10GameManager.TapToRun");
			return loop;
		}

		static Ben10PlayerController Player
		{
			get { return UnityEngine.Object.FindObjectOfType<Ben10PlayerController>(); }
		}

		/// <summary>
		/// From the next lane, a swipe toward the enemy ahead (waiting, or attacking into the
		/// player's lane) is a side attack that reaches it and kills it.
		/// </summary>
		[Fact]
		public void AnAlienSideAttackingAnEnemyFromTheNextLaneKillsIt()
		{
			foreach (bool attacking in new[] { false, true })
			{
				CommandLoop loop = Run("LVL_0002");
				CommandLoop.Step(40);
				Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
				loop.Execute("swipe right");
				Ben10EnemyController enemy = null;
				for (int i = 0; i < 400 && (enemy == null || (attacking ? !(enemy.CurrentState is Ben10EnemyAttackState) : enemy.transform.position.z - Player.transform.position.z > 15f)); i++)
				{
					CommandLoop.Step(1);
					enemy = UnityEngine.Object.FindObjectOfType<Ben10EnemyController>();
				}
				Assert.Equal(attacking, enemy.CurrentState is Ben10EnemyAttackState);

				loop.Execute("swipe left");
				Assert.Equal(Ben10PlayerStateEnum.LeftAttack, (Ben10PlayerStateEnum)Player.ActiveStates[0].Id);
				CommandLoop.Step(40);

				Assert.True(enemy.Defeated);
				Assert.Equal(3, Player.Data.Lives);
			}
		}
	}
}
