/*
 * Plays fight situations inside levels through RunLevel, RunTo and the command loop, then checks
 * enemies, bosses, transformations, lives, score and level goals. Each fight point is reached at a
 * known distance along the level, either by stepping frames or by placing the player at a z
 * position and running on to a further one. Enemy and boss progress is read from the types of
 * their current states. Goals are read from the one mission controller that has the asked win
 * condition. Player, PlayerState and the level runners are used from TestWorld.
 */
using System;
using System.Collections.Generic;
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
	/// The fight jobs as a returning player runs them from the command loop: enemies (J10),
	/// transformations (J11) and boss levels (J13, with the debug key M of J32).
	/// </summary>
	public class FightJobsTests
	{
		static MissionController Mission(Ben10WinConditionType type)
		{
			// Single throws unless exactly one active mission controller has this win condition
			// type, so a level with none or with two fails right here.
			return UnityEngine.Object.FindObjectsOfType<MissionController>().Single(m => m.MissionData.Type == (int)type);
		}

		/// <summary>
		/// Runs to the enemy with a jump when it is near: on LVL_0002, which starts as an alien
		/// (its start action), or as the main character on LVL_0004.
		/// </summary>
		static Ben10EnemyController JumpAtTheEnemy(bool transformed)
		{
			CommandLoop loop = RunLevel(transformed ? "LVL_0002" : "LVL_0004");
			// LVL_0002 is expected to start on an alien and LVL_0004 on the main character; this
			// assert checks which one is current.
			Assert.Equal(transformed ? "XLR8" : Scenes.MAIN_CHARACTER_ID, Player.CurrentCharacter.Id);
			// By z 45 the enemy must already be in its attack state.
			RunTo(45f);
			Ben10EnemyController enemy = UnityEngine.Object.FindObjectOfType<Ben10EnemyController>();
			Assert.IsType<Ben10EnemyAttackState>(enemy.CurrentState);

			loop.Execute("swipe up");
			// The 60 frames let the jump and its outcome play out before the caller checks them.
			CommandLoop.Step(60);
			return enemy;
		}

		[Fact]
		public void AnAlienJumpingAtAnEnemyKillsItAndTheKillCountsForTheLevelGoal()
		{
			Ben10EnemyController enemy = JumpAtTheEnemy(true);

			Assert.True(enemy.Defeated);
			Assert.IsType<EnemyDieState>(enemy.CurrentState);
			// The kill counts toward the level's kill goal, and the player keeps running
			// afterwards.
			Assert.True(Mission(Ben10WinConditionType.KillEnemies).IsCompleted());
			Assert.Contains("player=Run", CommandLoop.State());
		}

		[Fact]
		public void TheMainCharacterJumpingAtAnEnemyAvoidsIt()
		{
			Ben10EnemyController enemy = JumpAtTheEnemy(false);

			Assert.IsType<Ben10EnemyAvoidedState>(enemy.CurrentState);
			Assert.False(Mission(Ben10WinConditionType.KillEnemies).IsCompleted());
			// The avoid must leave the score at exactly 100.
			Assert.Equal(50f + 50f, UnityEngine.Object.FindObjectOfType<ScoreManager>().Score);
		}

		[Fact]
		public void AnEnemyLeftAloneHitsThePlayer()
		{
			RunLevel("LVL_0002");
			// Running to z 55 with no jump leaves the enemy alive and puts the player into the
			// LoseLife state.
			RunTo(55f);

			Assert.Equal(Ben10PlayerStateEnum.LoseLife, PlayerState);
			Assert.False(UnityEngine.Object.FindObjectOfType<Ben10EnemyController>().Defeated);
		}

		[Fact]
		public void AShootingEnemyShootsThePlayerWhoLosesALife()
		{
			RunLevel("LVL_0105");
			CommandLoop.Step(20);
			// After 20 frames of start-up, the player is moved straight to z 70, just before the
			// shooting enemy.
			Player.transform.position = new Vector3(0f, 0f, 70f);
			RunTo(82f);
			Assert.IsType<Ben10EnemyShootState>(UnityEngine.Object.FindObjectOfType<Ben10ShootingEnemyController>().CurrentState);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Ben10EnemyProjectile>());

			RunTo(95f);

			// The projectile has hit by z 95, taking the lives from the 3 a new profile starts
			// with down to 2.
			Assert.Equal(2, Player.Data.Lives);
		}

		[Fact]
		public void ATransformationLastsItsChargeAndEndsBackOnTheMainCharacter()
		{
			RunLevel("LVL_0005");
			CommandLoop.Step(40);
			TransformationManager omnitrix = Player.TransformationManager;
			omnitrix.TransformIntoAlien(AlienSelectionPosition.Left, true);

			Assert.IsType<Ben10FourArmsGameCharacter>(Player.CurrentCharacter);
			Assert.Equal("FourArms", Player.CurrentCharacter.Id);
			Assert.NotNull(Player.CurrentCharacter.SpecialSkill);

			// A random transformation lasts the share of the charge built so far.
			int frames = (int)(omnitrix.CurrentTransformationTime * 40f);
			Assert.InRange(omnitrix.CurrentTransformationTime, 1f, omnitrix.TransformationTime / 2f);
			CommandLoop.Step(frames - 10);
			Assert.True(omnitrix.IsTransfromed);
			CommandLoop.Step(20);

			Assert.False(omnitrix.IsTransfromed);
			Assert.Same(Player.MainCharacter, Player.CurrentCharacter);
		}

		[Fact]
		public void TheUpgradeGateOpensForATeamAlienAndHurtsTheMainCharacter()
		{
			// Each pass calls RunLevel for its own run, first transformed and then as the main
			// character.
			foreach (bool transformed in new[] { true, false })
			{
				RunLevel("LVL_0090");
				CommandLoop.Step(40);
				if (transformed)
				{
					Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
				}
				Player.transform.position = new Vector3(0f, 0f, 75f);
				RunTo(90f);

				UpgradeGateModuleObject gate = UnityEngine.Object.FindObjectOfType<UpgradeGateModuleObject>();
				Assert.Equal(transformed, gate.IsActivated);
				// Transformed, the gate opens and the lives stay at 3. As the main character, the
				// gate stays shut and the lives drop to 2.
				Assert.Equal(transformed ? 3 : 2, Player.Data.Lives);
			}
		}

		[Fact]
		public void ADeadlyHitWhileTransformedOnlyEndsTheTransformation()
		{
			RunLevel("LVL_0005");
			CommandLoop.Step(40);
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Right);

			// A deadly hit while transformed must only end the transformation: the main character
			// is back, and its first active state is not Die.
			Player.Die();

			Assert.False(Player.TransformationManager.IsTransfromed);
			Assert.Same(Player.MainCharacter, Player.CurrentCharacter);
			Assert.NotEqual((int)Ben10PlayerStateEnum.Die, Player.ActiveStates[0].Id);
		}

		[Fact]
		public void TheBossIsHitByItsButtonsAndTheBossLevelIsFinished()
		{
			RunLevel("LVL_0075");
			CommandLoop.Step(20);
			Ben10AnimoBossController boss = UnityEngine.Object.FindObjectOfType<Ben10AnimoBossController>();
			// The boss idles during the first 20 frames and is advancing after 80 more.
			Assert.IsType<Ben10AnimoIdleState>(boss.ActiveStates);
			CommandLoop.Step(80);
			Assert.IsType<Ben10AnimoAdvanceState>(boss.ActiveStates);

			Player.transform.position = new Vector3(0f, 0f, 75f);
			RunTo(160f);
			CommandLoop.Step(40);

			Assert.Equal(0, boss.BossData.Lives);
			// Between z 75 and z 160, plus 40 frames, the three boss buttons must be hit in order
			// 0, 1, 2. This takes the boss to 0 lives, completes the hit goal and switches it to
			// its faster advance.
			Assert.Equal(new[] { 0, 1, 2 }, ((BossHitMissionController)Mission(Ben10WinConditionType.AnimoHit)).BossButtonsHits);
			Assert.True(Mission(Ben10WinConditionType.AnimoHit).IsCompleted());
			Assert.IsType<Ben10AnimoAdvanceFasterState>(boss.ActiveStates);
			// The trailing space stops this from matching a longer pop-up name that begins with
			// LevelComplete.
			Assert.Contains("popup=LevelComplete ", CommandLoop.State());
		}

		[Theory]
		[InlineData("LVL_0060", 170f, typeof(Ben10HexIdleBossState), typeof(Ben10HexDieBossState))]
		[InlineData("LVL_0090", 190f, typeof(Ben10ZombozoStopBossState), typeof(Ben10ZombozoDieBossState))]
		public void EachBossChangesStateAtItsTriggersShootsAndIsBeatenByTheHitButtons(string levelId, float end, Type stop, Type die)
		{
			RunLevel(levelId);
			List<Type> states = new List<Type>();
			bool shot = false;
			// Each frame, records the boss's state type whenever it differs from the last one
			// recorded, and notes whether any enemy projectile existed. It stops once the player
			// passes z end (170 or 190), or after at most 2000 frames.
			StepUntil(delegate
			{
				Ben10BossEnemyController boss = UnityEngine.Object.FindObjectOfType<Ben10BossEnemyController>();
				// The boss may still be null before it spawns, and it may have no state yet.
				if (boss != null && boss.ActiveStates != null && (states.Count == 0 || states[states.Count - 1] != boss.ActiveStates.GetType()))
				{
					states.Add(boss.ActiveStates.GetType());
				}
				shot |= UnityEngine.Object.FindObjectOfType<Ben10EnemyProjectile>() != null;
				return Player.transform.position.z > end;
			}, 2000);
			CommandLoop.Step(40);

			Assert.True(states.Count >= 3);
			// IndexOf gives the first occurrence of each type. The range fails if the stop state
			// never showed up (-1), if it came after the die state, or if the die state never
			// showed up (an upper bound of -1).
			Assert.InRange(states.IndexOf(stop), 0, states.IndexOf(die));
			Assert.True(shot);
			Assert.Equal(0, UnityEngine.Object.FindObjectOfType<Ben10BossEnemyController>().BossData.Lives);
			Assert.Contains("popup=LevelComplete ", CommandLoop.State());
		}

		[Fact]
		public void KeyMKillsTheBoss()
		{
			CommandLoop loop = RunLevel("LVL_0075");
			CommandLoop.Step(20);

			// The debug key sends the boss straight to its die state.
			loop.Execute("key M");

			Assert.IsType<Ben10AnimoDieBossState>(UnityEngine.Object.FindObjectOfType<Ben10AnimoBossController>().ActiveStates);
		}
	}
}
