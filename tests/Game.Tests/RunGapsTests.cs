using System;
using System.IO;
using ElvaLia;
using Eltanix;
using Start;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// Gaps left in the run jobs: a swipe during a lane change (J07) and a gate's reaction (J11): Four Arms' rage, Cannonbolt's fire rush; Greymatter's skill.
	/// </summary>
	public class RunGapsTests
	{
		[Fact]
		public void ASwipeRightDuringALaneChangeRightGoesOneLaneFurther()
		{
			CommandLoop loop = RunLevel("LVL_0001");
			RunTo(31f);
			Run(loop, "swipe left", "frames 20", "swipe right", "swipe right", "frames 40");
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
			Assert.Equal(rage, PlayerState);
		}

		[Fact]
		public void GreymattersSkillLooksForGroundAheadWithNoException()
		{
			CommandLoop loop = RunLevel("LVL_0004", "Greymatter", "DiamondHead", "XLR8");
			CommandLoop.Step(40);
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			Run(loop, "press UIHUDSkillsController.StartSkill", "frames 130");
			Console.SetOut(console);
			Assert.Equal(CharacterSkillState.Active, Player.CurrentCharacter.SpecialSkill.CurrentState);
			Assert.DoesNotContain("Exception", log.ToString());
		}
	}
}
