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
	/// Gaps left by the job helpers: the gameplay HUD's hit points and omnitrix charge (J17),
	/// the menu (J04) and the locked map bases (J05).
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
	}
}
