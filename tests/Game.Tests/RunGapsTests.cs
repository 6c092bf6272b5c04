/*
 * Drives scripted levels through the shared TestWorld helpers and checks run behaviour: the lane
 * reached after a swipe made mid lane change, the state an alien enters at a gate, and the coin
 * packs left by Greymatter's skill.
 */
using System;
using System.IO;
using System.Linq;
using ElvaLia;
using Eltanix;
using Start;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// Gaps left in the run jobs: a swipe during a lane change (J07) and a gate's reaction (J11): Four Arms' rage, Cannonbolt's fire rush; Greymatter's skill and its coin packs.
	/// </summary>
	public class RunGapsTests
	{
		[Fact]
		public void ASwipeRightDuringALaneChangeRightGoesOneLaneFurther()
		{
			CommandLoop loop = RunLevel("LVL_0001");
			RunTo(31f);
			Run(loop, "swipe left", "frames 20", "swipe right", "swipe right", "frames 40");
			// After one left swipe, 20 frames, then two right swipes and 40 settling frames, the
			// player must end in lane 3.
			Assert.Equal(3, Player.Data.ActualLane);
		}

		[Theory]
		[InlineData("FourArms", Ben10PlayerStateEnum.FourArms_Rage)]
		[InlineData("CannonBolt", Ben10PlayerStateEnum.Cannonbolt_FireRush)]
		public void FourArmsOrCannonboltOpeningTheGateRagesThroughIt(string alien, Ben10PlayerStateEnum rage)
		{
			CommandLoop loop = RunLevel("LVL_0090", alien, "DiamondHead", "XLR8");
			CommandLoop.Step(40);
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
			RunTo(35f);
			Run(loop, "swipe left");
			RunTo(86f);
			Assert.IsType<Ben10MultiLayerRunPlayerState>(Player.ActiveStates[0]);
			// By the 86 mark the first active state must be the multi-layer run state, and the
			// player state must be that alien's rage.
			Assert.Equal(rage, PlayerState);
		}

		[Fact]
		public void GreymattersSkillLeavesCoinPacksAheadThatPayTheirCoinsWhenRunThroughWithNoException()
		{
			CommandLoop loop = RunLevel("LVL_0004", "Greymatter", "DiamondHead", "XLR8");
			CommandLoop.Step(40);
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
			// Console output is captured so the test can later check that no exception text was
			// logged.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			Run(loop, "press UIHUDSkillsController.StartSkill");
			// The pack is searched for again on each call, so the lookup returns null once the
			// clone is gone.
			Func<Ben10Coin> pack = () => UnityEngine.Object.FindObjectsOfType<Ben10Coin>().FirstOrDefault(c => c.name == "MO_HiddenCoinPack(Clone)");
			Assert.True(StepUntil(() => pack() != null, 300));
			Assert.True(pack().transform.position.z > Player.transform.position.z + 5f);

			float coins = Ben10GameManager.Instance.Ben10ScoreManager.Coins;
			// Coins are read before each step, so when the pack disappears the value held is from
			// the frame before pickup; the later assert expects exactly 10 more than that.
			for (int i = 0; i < 200 && pack() != null; i++)
			{
				coins = Ben10GameManager.Instance.Ben10ScoreManager.Coins;
				CommandLoop.Step(1);
			}
			Console.SetOut(console);
			Assert.Null(pack());
			Assert.Equal(coins + 10f, Ben10GameManager.Instance.Ben10ScoreManager.Coins);
			Assert.Equal(CharacterSkillState.Active, Player.CurrentCharacter.SpecialSkill.CurrentState);
			Assert.DoesNotContain("Exception", log.ToString());
		}
	}
}
