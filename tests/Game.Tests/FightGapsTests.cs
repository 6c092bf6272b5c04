using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// Gaps left in the fight jobs: the side attack on an attacking enemy (J10).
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
			CommandLoop loop = RunLevel("LVL_0002");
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
	}
}
