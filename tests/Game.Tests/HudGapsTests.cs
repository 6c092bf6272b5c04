using System;
using System.IO;
using System.Linq;
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Gaps in the gameplay HUD (J17): the hit points, the omnitrix charge and the alien's power.
	/// </summary>
	public class HudGapsTests
	{
		/// <summary>
		/// A fresh world with a new profile, booted to the terms pop-up, terms accepted and the
		/// intro story played, frames more into LVL_0001.
		/// </summary>
		static CommandLoop PlayFirstLevel(int frames)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "hud-gaps-tests-" + Guid.NewGuid().ToString("N")));
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t != null && t.parent == null)
				{
					UnityEngine.Object.DestroyImmediate(t.gameObject);
				}
			}
			Engine.Step(1);
			Scenes.Register();
			SceneManager.LoadScene((int)SceneEnum.Splash);
			CommandLoop loop = new CommandLoop(TextWriter.Null);
			foreach (string command in new[] { "frames 240", "press UITermsAndPolicyController.Accept", "frames 500", "frames " + frames })
			{
				loop.Execute(command);
			}
			return loop;
		}

		static Ben10PlayerController Player
		{
			get { return Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController; }
		}

		[Fact]
		public void TheHudsHitPointsGoDownWhenThePlayerIsHit()
		{
			CommandLoop loop = PlayFirstLevel(20);
			UIHUDHitPointsController hitPoints = UnityEngine.Object.FindObjectOfType<UIHUDHitPointsController>();
			float full = hitPoints.FillImage.fillAmount;

			Player.GetHurt(1, UnityEngine.Object.FindObjectsOfType<ModuleObject>().First(o => o.Config != null));
			loop.Execute("frames 5");

			Assert.Equal(3, hitPoints.HitPointsPerc.IndexOf(full) + 1);
			Assert.Equal(hitPoints.HitPointsPerc[1], hitPoints.FillImage.fillAmount);
			Assert.Equal(hitPoints.HitPointsPerc[1], hitPoints.FillImageItem.fillAmount);
		}

		/// <summary>
		/// A returning player (terms accepted, LVL_0001 completed) started from the splash to the
		/// menu, then running the level as the level info starts it.
		/// </summary>
		static CommandLoop ReturningPlayerRuns(string levelId)
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "hud-gaps-tests-" + Guid.NewGuid().ToString("N")));
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t != null && t.parent == null)
				{
					UnityEngine.Object.DestroyImmediate(t.gameObject);
				}
			}
			PlayerPrefs.SetInt("TOU_ACCEPTED", 1);
			Ben10GameManager.Instance.Ben10LevelManager.Init();
			Ben10GameManager.Instance.Ben10CharacterManager.Init();
			Ben10GameManager.Instance.Ben10PlayerManager.Init(true);
			Ben10GameManager.Instance.Ben10PlayerManager.AddCompleteLevel(new PlayerLevelData { Id = "LVL_0001", TimesPlayed = 1, Stars = 3, Score = 1000f });
			UnityEngine.Object.DestroyImmediate(Ben10GameManager.Instance.gameObject);

			Scenes.Register();
			CommandLoop loop = new CommandLoop(TextWriter.Null);
			SceneManager.LoadScene((int)SceneEnum.Splash);
			CommandLoop.Step(200);
			foreach (string command in new[] { "press Ben10GameManager.SetCurrentLevel " + levelId, "press Ben10GameManager.TapToRun" })
			{
				loop.Execute(command);
			}
			return loop;
		}

		[Fact]
		public void TheHudsOmnitrixBarFollowsTheRechargeATapTransformsAndTheAliensPowerFollowsItsSkill()
		{
			CommandLoop loop = ReturningPlayerRuns("LVL_0090");
			foreach (string command in new[] { "frames 40", "press UIHUDGameplay.Pause", "press UIPauseController.Continue", "frames 40" })
			{
				loop.Execute(command);
			}
			UIHUDOmnitrixController omnitrix = UnityEngine.Object.FindObjectOfType<UIHUDGameplay>().OmnitrixController;
			TransformationManager manager = Player.TransformationManager;
			Assert.InRange(omnitrix.FillImage.fillAmount, 0.1f, 0.9f);
			Assert.Equal(manager.GetRechargePercentage(), omnitrix.FillImage.fillAmount, 3);

			loop.Execute("press UIHUDOmnitrixChargeEffectController.RandomTransformation");
			UIHUDSkillsController power = omnitrix.TransformOptionsController.AlienPowerController;
			Assert.True(manager.IsTransfromed);
			Assert.Equal(manager.GetTransformationTimePercentage(), omnitrix.FillImage.fillAmount, 3);
			Assert.Equal(1f, power.SkillImageOn.fillAmount);
			loop.Execute("press UIHUDSkillsController.StartSkill");
			Assert.Equal(CharacterSkillState.Active, Player.CurrentCharacter.SpecialSkill.CurrentState);
			Assert.InRange(power.SkillImageOn.fillAmount, 0.5f, 0.99f);
		}
	}
}
