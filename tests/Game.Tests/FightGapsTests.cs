using System.Linq;
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// Gaps left in the fight jobs: the side attack on an attacking enemy, the raging and the
	/// rolling alien, the drop attack (J10).
	/// </summary>
	public class FightGapsTests
	{
		/// <summary>
		/// From the next lane, a swipe toward the enemy ahead is a side attack that reaches it and
		/// kills it.
		/// </summary>
		[Fact]
		public void AnAlienSideAttackingAnEnemyFromTheNextLaneKillsIt()
		{
			CommandLoop loop = RunLevel("LVL_0004");
			CommandLoop.Step(40);
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
			loop.Execute("swipe right");
			Ben10EnemyController enemy = null;
			for (int i = 0; i < 400 && (enemy == null || enemy.transform.position.z - Player.transform.position.z > 15f); i++)
			{
				CommandLoop.Step(1);
				enemy = UnityEngine.Object.FindObjectOfType<Ben10EnemyController>();
			}

			loop.Execute("swipe left");
			Assert.Equal(Ben10PlayerStateEnum.LeftAttack, (Ben10PlayerStateEnum)Player.ActiveStates[0].Id);
			CommandLoop.Step(40);

			Assert.True(enemy.Defeated);
			Assert.Equal(3, Player.Data.Lives);
		}

		/// <summary>
		/// An alien that runs into the enemy raging (Four Arms' skill, from the HUD) or rolls into
		/// it (a swipe down when it is near) kills it, and the kill counts for the level's goal.
		/// </summary>
		[Fact]
		public void AnAlienRagingOrRollingIntoAnEnemyKillsItAndTheKillCounts()
		{
			foreach (bool rage in new[] { true, false })
			{
				CommandLoop loop = RunLevel("LVL_0004");
				CommandLoop.Step(40);
				Player.TransformationManager.TransformIntoAlien(rage ? AlienSelectionPosition.Left : AlienSelectionPosition.Right);
				loop.Execute(rage ? "press UIHUDSkillsController.StartSkill" : "frames 1");
				RunTo(44f);
				Ben10EnemyController enemy = UnityEngine.Object.FindObjectOfType<Ben10EnemyController>();
				loop.Execute(rage ? "frames 1" : "swipe down");
				RunTo(52f);

				Assert.True(enemy.Defeated);
				Assert.Equal(3, Player.Data.Lives);
				Assert.True(UnityEngine.Object.FindObjectsOfType<MissionController>().Single(m => m.MissionData.Type == (int)Ben10WinConditionType.KillEnemies).IsCompleted());
			}
		}

		/// <summary>
		/// A swipe down while falling toward the enemy ahead is a drop attack that lands on it from
		/// above (LVL_0002 starts as XLR8): the enemy dies and the kill counts.
		/// </summary>
		[Fact]
		public void AnAlienDropAttackingAnEnemyFromTheAirKillsItAndTheKillCounts()
		{
			CommandLoop loop = RunLevel("LVL_0002");
			RunTo(40f);
			Ben10EnemyController enemy = UnityEngine.Object.FindObjectOfType<Ben10EnemyController>();
			loop.Execute("swipe up");
			Assert.True(Reaches(Ben10PlayerStateEnum.Fall, 20));
			loop.Execute("swipe down");
			Assert.Equal(Ben10PlayerStateEnum.DropAttack, PlayerState);
			CommandLoop.Step(20);

			Assert.True(enemy.Defeated);
			Assert.Equal(3, Player.Data.Lives);
			Assert.True(UnityEngine.Object.FindObjectsOfType<MissionController>().Single(m => m.MissionData.Type == (int)Ben10WinConditionType.KillEnemies).IsCompleted());
		}
	}
}
