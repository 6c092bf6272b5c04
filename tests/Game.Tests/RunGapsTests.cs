using ElvaLia;
using Eltanix;
using Start;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// Gaps left in the run jobs: a swipe during a lane change (J07).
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
	}
}
