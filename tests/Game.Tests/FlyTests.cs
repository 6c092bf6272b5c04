using ElvaLia;
using Eltanix;
using Start;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// The fly section of J07: Stinkfly, the flyer of the team, runs in its flying run, jumps and
	/// flies over the floor, and runs over a hole.
	/// </summary>
	public class FlyTests
	{
		[Fact]
		public void StinkflyJumpsIntoAFlightThatKeepsItsHeightOverTheFloor()
		{
			CommandLoop loop = RunLevel("LVL_0001", "Stinkfly", "DiamondHead", "XLR8");
			CommandLoop.Step(40);
			// No HUD button transforms on LVL_0001 (its omnitrix stays hidden).
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
			Assert.Equal("Stinkfly", Player.CurrentCharacter.Id);
			RunTo(33f);

			// The jump ends in the flight, which keeps the jump's height over the floor pieces
			// (and the obstacle at z 45) to the level's end.
			loop.Execute("swipe up");
			Reaches(Ben10PlayerStateEnum.FlyJump, 20);
			Assert.Equal(Ben10PlayerStateEnum.FlyJump, PlayerState);
			float height = Player.transform.position.y;
			Assert.True(height > 2f);
			CommandLoop.Step(100);
			Assert.Equal(Ben10PlayerStateEnum.FlyJump, PlayerState);
			Assert.Equal(height, Player.transform.position.y, 2);
			Assert.True(Player.transform.position.z > 55f);
		}

		/// <summary>
		/// On LVL_0003, past its tutorials and around the barrel of lane 1, Stinkfly runs back into
		/// lane 1 in the flying run, which keeps its height over the hole there.
		/// </summary>
		[Fact]
		public void StinkflyRunsInTheFlyingRunOverTheHole()
		{
			CommandLoop loop = RunLevel("LVL_0003", "Stinkfly", "DiamondHead", "XLR8");
			Run(loop, "frames 150", "swipe left", "frames 60", "swipe up", "frames 40");
			Player.TransformationManager.TransformIntoAlien(AlienSelectionPosition.Left);
			RunTo(115f);
			loop.Execute("swipe right");
			RunTo(133f);
			loop.Execute("swipe left");

			Assert.True(Reaches(Ben10PlayerStateEnum.Run, 40));
			Assert.IsType<Ben10FlyRunPlayerState>(Player.ActiveStates[0]);
			RunTo(150f);
			Assert.IsType<Ben10FlyRunPlayerState>(Player.ActiveStates[0]);
			Assert.Equal(-3f, Player.transform.position.x, 2);
			Assert.Equal(0f, Player.transform.position.y, 2);
		}
	}
}
