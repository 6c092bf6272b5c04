using ElvaLia;
using Eltanix;
using Start;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// Gaps left in the run jobs: a swipe during a lane change (J07) and a gate's reaction (J11).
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

		[Fact]
		public void FourArmsOpeningTheGateRagesThroughIt()
		{
			CommandLoop loop = RunLevel("LVL_0090");
			CommandLoop.Step(40);
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
			RunTo(35f);
			Run(loop, "swipe left");
			RunTo(86f);
			Assert.IsType<Ben10MultiLayerRunPlayerState>(Player.ActiveStates[0]);
			Assert.Equal(Ben10PlayerStateEnum.FourArms_Rage, PlayerState);
		}
	}
}
