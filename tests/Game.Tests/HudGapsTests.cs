/*
 * Drives levels through the command loop and compares HUD widgets with the game values they
 * mirror. The hit-point bar is checked against its table of fill steps after a hit. The omnitrix
 * bar and the power ring are checked against the transformation manager before and after a
 * transformation.
 */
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
	/// Gaps in the gameplay HUD (J17): the hit points, the omnitrix charge and the alien's power.
	/// </summary>
	public class HudGapsTests
	{
		[Fact]
		public void TheHudsHitPointsGoDownWhenThePlayerIsHit()
		{
			CommandLoop loop = PlayFirstLevel(20);
			UIHUDHitPointsController hitPoints = UnityEngine.Object.FindObjectOfType<UIHUDHitPointsController>();
			float full = hitPoints.FillImage.fillAmount;

			Player.GetHurt(1, UnityEngine.Object.FindObjectsOfType<ModuleObject>().First(o => o.Config != null));
			loop.Execute("frames 5");

			// The full bar is the third entry of HitPointsPerc (index 2 plus one), and one point
			// of damage must drop both images to the second entry.
			Assert.Equal(3, hitPoints.HitPointsPerc.IndexOf(full) + 1);
			Assert.Equal(hitPoints.HitPointsPerc[1], hitPoints.FillImage.fillAmount);
			Assert.Equal(hitPoints.HitPointsPerc[1], hitPoints.FillImageItem.fillAmount);
		}

		[Fact]
		public void TheHudsOmnitrixBarFollowsTheRechargeATapTransformsAndTheAliensPowerFollowsItsSkill()
		{
			CommandLoop loop = RunLevel("LVL_0090");
			foreach (string command in new[] { "frames 40", "press UITutorialBooster.OpenBoosters", "press UITutorialBooster.SelectBooster", "press UITutorialBooster.SelectRun", "frames 40" })
			{
				loop.Execute(command);
			}
			UIHUDOmnitrixController omnitrix = UnityEngine.Object.FindObjectOfType<UIHUDGameplay>().OmnitrixController;
			TransformationManager manager = Player.TransformationManager;
			Assert.InRange(omnitrix.FillImage.fillAmount, 0.1f, 0.9f);
			// The last argument makes the comparison exact to three decimal places.
			Assert.Equal(manager.GetRechargePercentage(), omnitrix.FillImage.fillAmount, 3);

			loop.Execute("press UIHUDOmnitrixChargeEffectController.RandomTransformation");
			UIHUDSkillsController power = omnitrix.TransformOptionsController.AlienPowerController;
			Assert.True(manager.IsTransfromed);
			Assert.Equal(manager.GetTransformationTimePercentage(), omnitrix.FillImage.fillAmount, 3);
			Assert.Equal(1f, power.SkillImageOn.fillAmount);
			loop.Execute("press UIHUDSkillsController.StartSkill");
			Assert.Equal(CharacterSkillState.Active, Player.CurrentCharacter.SpecialSkill.CurrentState);
			// Once the skill starts, its ring drains, so it must fall below full but stay above
			// half.
			Assert.InRange(power.SkillImageOn.fillAmount, 0.5f, 0.99f);
		}
	}
}
