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
	/// Gaps left in the run jobs: a swipe during a lane change (J07), deaths on the floor and in a
	/// hole (J09, J15) and a gate's reaction (J11).
	/// </summary>
	public class RunGapsTests
	{
		/// <summary>
		/// What the game logs while the commands run.
		/// </summary>
		static string Log(CommandLoop loop, params string[] commands)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				Run(loop, commands);
			}
			finally
			{
				Console.SetOut(console);
			}
			return log.ToString();
		}

		[Fact]
		public void ASwipeRightDuringALaneChangeRightGoesOneLaneFurther()
		{
			CommandLoop loop = RunLevel("LVL_0001");
			RunTo(31f);
			Run(loop, "swipe left", "frames 20", "swipe right", "swipe right", "frames 40");
			Assert.Equal(3, Player.Data.ActualLane);
		}

		[Fact]
		public void AHoleKillsAndTheContinuePopUpOpensAndADeathOnTheFloorLogsNoException()
		{
			CommandLoop loop = PassTutorials();
			RunTo(140f);
			string log = Log(loop, "frames 200");
			Assert.DoesNotContain("Exception", log);
			Assert.Contains("player=Die", CommandLoop.State());
			Assert.Contains("popup=ContinueGame", CommandLoop.State());

			// In lane 3 the box and the rock hurt, then the barrier kills.
			loop = PassTutorials();
			RunTo(117f);
			Run(loop, "swipe right", "frames 10", "swipe right");
			log = Log(loop, "frames 300");
			Assert.Contains("Show UI_Popup_ContinueGame", log);
			Assert.DoesNotContain("Exception", log);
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
