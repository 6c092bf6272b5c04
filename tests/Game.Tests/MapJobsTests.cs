using System.Linq;
using ElvaLia;
using Eltanix;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	using static TestWorld;

	/// <summary>
	/// The map jobs as a returning player runs them from the command loop: the map and its level
	/// details (J05), starting a level (J06) and dragging and tapping the map (J33).
	/// </summary>
	public class MapJobsTests
	{
		/// <summary>
		/// A returning player (terms accepted, LVL_0001 completed with 3 stars, saved as the game
		/// saves it) started from the splash until the menu is up, with the map section open.
		/// </summary>
		static CommandLoop MenuWithMap()
		{
			CommandLoop loop = ReturningPlayerInMenu();
			loop.Execute("press UIHUDMenu.ShowMap");
			return loop;
		}

		static MapBase Base(string levelId)
		{
			return UnityEngine.Object.FindObjectsOfType<MapBase>().Single(b => b.LevelId == levelId);
		}

		[Fact]
		public void TappingTheMapShowsTheLevelInfoWithItsGoalsAndRecommendedTeam()
		{
			CommandLoop loop = MenuWithMap();
			Assert.StartsWith("scene=2 mode=Menu", CommandLoop.State());
			Assert.True(Base("LVL_0001").State.IsCompleted);
			Assert.Equal(3, Base("LVL_0001").State.Stars);
			Assert.True(Base("LVL_0002").GetComponent<Button>().enabled);
			Assert.True(Base("LVL_0003").State.IsLocked);
			Assert.False(Base("LVL_0003").GetComponent<Button>().enabled);
			Assert.Same(Base("LVL_0002"), UnityEngine.Object.FindObjectOfType<MapPlayerIndicator>().TargetBase);

			loop.Execute("tap");

			UILevelInfoController info = UnityEngine.Object.FindObjectsOfType<UILevelInfoController>().Single(c => c.isActiveAndEnabled);
			Assert.Equal("Level 1", info.Title.text);
			UIWinConditionController goal = info.WinConditionsController.GetWinConditions().Single();
			Assert.IsType<UIHUDCoinsWinConditionController>(goal);
			Assert.Equal("5", goal.WinConditionText.text);
			Assert.Equal(new[] { "FourArms", "DiamondHead" }, info.RecommendeAliensController.AvatarList.Take(2).Select(a => a.CharacterDataId));
		}

		[Fact]
		public void DraggingTheMapPansItsCameraAndATapThenSelectsTheBaseInView()
		{
			CommandLoop loop = MenuWithMap();
			TouchCamera view = UnityEngine.Object.FindObjectOfType<TouchCamera>();
			float startX = view.transform.position.x;

			loop.Execute("swipe left");
			loop.Execute("frames 20");
			loop.Execute("tap");

			Assert.True(view.transform.position.x > startX + 1f);
			Assert.Equal("LVL_0002", Ben10GameManager.Instance.GetCurrentLevelId());
		}

		[Fact]
		public void ALockedBaseIsRefusedToAPressAndToATap()
		{
			CommandLoop loop = MenuWithMap();
			Run(loop, "press MapBase#LVL_0003.Select", "swipe left", "swipe left", "tap");

			Assert.Contains("level=- ", CommandLoop.State());
			Assert.Contains("popup=- ", CommandLoop.State());
		}

		/// <summary>
		/// The bases stand in rows of nine up the map, within the camera's reach: swipes bring a
		/// base far up the map (LVL_0030, the level open to a player who has done 29) under a tap,
		/// after a swipe past the map's bottom edge, where the view is held.
		/// </summary>
		[Fact]
		public void SwipesBringABaseFarUpTheMapUnderATap()
		{
			CommandLoop loop = ReturningPlayerInMenu("LVL_0030", new string[0]);
			Run(loop, "press UIHUDMenu.ShowMap", "swipe up", "swipe down", "swipe down", "swipe down", "swipe down", "swipe left", "swipe left", "swipe left", "tap");
			Assert.Contains("level=LVL_0030 ", CommandLoop.State());
			Assert.Contains("popup=LevelInfo ", CommandLoop.State());
		}

		[Fact]
		public void StartingTheLevelFromItsInfoRunsItInGameplay()
		{
			CommandLoop loop = MenuWithMap();
			loop.Execute("swipe left");
			loop.Execute("frames 20");
			loop.Execute("tap");

			loop.Execute("press UILevelInfoController.StartLevel");
			loop.Execute("frames 100");

			Assert.StartsWith("scene=2 mode=Gameplay level=LVL_0002 player=Run", CommandLoop.State());
			Assert.Equal("LVL_0002", Ben10GameManager.Instance.Ben10PlayerManager.GetLastPlayedLevel());
			Assert.NotEmpty(UnityEngine.Object.FindObjectOfType<ModuleGenerator>().ActiveModules);
			Assert.Equal("Music_Forest", Ben10GameManager.Instance.SoundManager.MusicSource.clip.name);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Ben10Skybox>());
			Assert.True(UnityEngine.Object.FindObjectOfType<UIHUDGameplay>().isActiveAndEnabled);
			Assert.Null(UnityEngine.Object.FindObjectOfType<UIHUDMenu>());
		}
	}
}
