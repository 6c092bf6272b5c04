using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ElvaLia;
using Eltanix;
using Eltanix.TutorialSystem;

namespace Start
{
	/// <summary>
	/// Runs the game from text commands, one a line: frames N, tap, swipe left|right|up|down,
	/// key A, press Class[#N].Method [arg], list Class, background on|off, state, quit. After a
	/// command that acts a few frames run, so that what it starts shows in the log.
	/// </summary>
	public class CommandLoop
	{
		/// <summary>
		/// Frames run after the first scene is loaded and after each command.
		/// </summary>
		public const int BOOT_FRAMES = 40;
		public const int FRAMES_AFTER_COMMAND = 10;

		/// <summary>
		/// Wall time given to each frame, so that a request to this machine can answer within the
		/// game time it is allowed.
		/// </summary>
		public const int FRAME_SLEEP_MS = 1;

		static readonly Vector2 ScreenCentre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		const float SWIPE_LENGTH = 200f;

		readonly TextWriter output;

		public bool Quit { get; private set; }

		public CommandLoop(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>
		/// Loads the splash scene, runs the commands read from input until quit or the end of the
		/// input, then tells the game it quits.
		/// </summary>
		public void Run(TextReader input)
		{
			SceneManager.LoadScene((int)SceneEnum.Splash);
			Step(BOOT_FRAMES);

			string line;
			while (!Quit && !Application.quitRequested && (line = input.ReadLine()) != null)
			{
				Execute(line);
			}

			Engine.Quit();
		}

		/// <summary>
		/// Runs one command line; an unknown or malformed one is reported and changes nothing.
		/// </summary>
		public void Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}

			int frames = FRAMES_AFTER_COMMAND;
			switch (words[0].ToLowerInvariant())
			{
				case "frames":
					if (words.Length < 2 || !int.TryParse(words[1], out frames) || frames < 0)
					{
						output.WriteLine("usage: frames N");
						return;
					}
					break;
				case "tap":
					Input.QueueTap(ScreenCentre);
					break;
				case "swipe":
					Vector2 direction;
					if (words.Length < 2 || !TryDirection(words[1], out direction))
					{
						output.WriteLine("usage: swipe left|right|up|down");
						return;
					}
					Input.QueueSwipe(ScreenCentre, new Vector2(ScreenCentre.x + direction.x * SWIPE_LENGTH, ScreenCentre.y + direction.y * SWIPE_LENGTH));
					break;
				case "key":
					KeyCode key;
					if (words.Length < 2 || !Enum.TryParse(words[1], true, out key))
					{
						output.WriteLine("usage: key A");
						return;
					}
					Input.QueueKey(key);
					break;
				case "press":
					if (words.Length < 2)
					{
						output.WriteLine("usage: press Class[#N].Method [arg]");
						return;
					}
					if (!Press(words[1], words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : null))
					{
						return;
					}
					break;
				case "list":
					if (words.Length < 2)
					{
						output.WriteLine("usage: list Class");
						return;
					}
					List(words[1]);
					return;
				case "background":
					if (words.Length < 2 || (words[1] != "on" && words[1] != "off"))
					{
						output.WriteLine("usage: background on|off");
						return;
					}
					Engine.Pause(words[1] == "on");
					if (words[1] == "on")
					{
						return;
					}
					break;
				case "state":
					output.WriteLine(State());
					return;
				case "quit":
					Quit = true;
					return;
				default:
					output.WriteLine("unknown command: " + words[0]);
					return;
			}

			Step(frames);
		}

		/// <summary>
		/// Steps frames of the engine.
		/// </summary>
		public static void Step(int frames)
		{
			for (int i = 0; i < frames && !Application.quitRequested; i++)
			{
				Engine.Step(1);
				if (FRAME_SLEEP_MS > 0)
				{
					Thread.Sleep(FRAME_SLEEP_MS);
				}
			}
		}

		static bool TryDirection(string word, out Vector2 direction)
		{
			switch (word.ToLowerInvariant())
			{
				case "left": direction = new Vector2(-1f, 0f); return true;
				case "right": direction = new Vector2(1f, 0f); return true;
				case "up": direction = new Vector2(0f, 1f); return true;
				case "down": direction = new Vector2(0f, -1f); return true;
				default: direction = new Vector2(0f, 0f); return false;
			}
		}

		#region Press
		/// <summary>
		/// The methods that the game's buttons call, by the class that declares them (a press on a
		/// subclass finds its base's buttons). "Method:Field" names the Button field that stands
		/// behind the method where the code hides or disables it ("Method:" the Button on the
		/// object itself); "Method(List.Field)": the buttons that give the method its argument are
		/// the elements of that list, each giving its Field.
		/// </summary>
		static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
		{
			{ "UITermsAndPolicyController", "TermOfUse PrivacyPolicy Accept" },
			{ "UIHUDMenu", "ShowStore ShowMap ShowTeam ShowSettings OpenChallenge OpenAchievements OpenPolityPrivacy Run" },
			{ "UIHUDMenuButtonsController", "OpenStore OpenMap OpenTeam" },
			{ "UIHUDMenuController", "OpenStore OpenMap OpenTeam" },
			{ "MapBase", "Select:" },
			{ "UILevelInfoController", "StartLevel ClosePopUpButton" },
			{ "UIHUDGameplay", "Pause" },
			{ "UIPauseController", "Continue Restart GoToMenu OpenSettings" },
			{ "UIQuitWithBoosters", "Back QuitRestart" },
			{ "UILevelCompleteController", "GoToMap Retry Next" },
			{ "UILevelCompleteExperienceController", "GoToMap Next UpgradeCharacters" },
			{ "UILevelPrizeController", "OpenPrize" },
			{ "UI_ContinueGameController", "ContinueLevel Retry" },
			{ "UI_RewardScreenController", "NextReward" },
			{ "UI_ExitGame", "ContinueOnGame ExitGame" },
			{ "UIHUDBoostersController", "OpenBoosterSelection UseBoosters ClosePopUp" },
			{ "UIHUDBoosterComponent", "SetActive" },
			{ "UIHUDOmnitrixChargeEffectController", "RandomTransformation" },
			{ "UIHUDTransformController", "TransformIntoAlien" },
			{ "UIHUDSkillsController", "StartSkill" },
			{ "UITeamConfigController", "SelectTeamMember(Team.TeamMemberIndex) SelectOmnitrix ShowTeamMemberDetails(Team.TeamMemberIndex)" },
			{ "UIHUDTeamSectionController", "SelectBen" },
			{ "UIHUDTeamSelectionController", "SelectTeamMember(Team.TeamMemberIndex) SelectAlien(AlienList.CharacterDataId) SelectItem(Items.CollectibleItemId) ShowTeamMemberDetails(Team.TeamMemberIndex) ClosePopUp" },
			{ "UIImproveAlienController", "ImproveAlien:ImproveButton BuyImprove:BuyImprovement GoBack OpenStore" },
			{ "UIImproveOmnitrixController", "ImproveOmnitrix:Improve BuyImproveOmnitrix:ImpoveHardCoin GoBack OpenStore" },
			{ "UIUpgradeItemDetailsController", "BuyUpgrade:ButtonBuy OpenStore:ButtonGoToStore Exit" },
			{ "UIUpgradeItemCompleteController", "Exit" },
			{ "UIStoreController", "ShowGoods ShowInApps Exit" },
			{ "UIStoreItem", "SelectItemInfo" },
			{ "UIStoreItemDetailsController", "BuyItem:ButtonBuy OpenStore:ButtonGoToStore ClosePopUp" },
			{ "UIStoreItemBuySuccess", "CloseScreen" },
			{ "UIPurchaseFailController", "Exit" },
			{ "UICoinsController", "OpenStore" },
			{ "UISettingsController", "OpenCredits OpenSupport OpenLegal OpenLanguage OpenTermsAndPolicy RestorePurchases Close SaveAndClose" },
			{ "UISettingsOptionController", "Toggle" },
			{ "UILanguageSelectionController", "SelectLanguage(Languages.Language) ClosePopUp" },
			{ "UICreditsController", "BackButton" },
			{ "UIParentalControlController", "Exit" },
			{ "UIDailyChallengeController", "OpenChest ShowTutorial ClosePopUp" },
			{ "UITutorial", "NextStep FinishTutorial FinishStepTutorial BackButtonTutorial TutorialAction" },
			{ "UITutorialTeamConfiguration", "SelectAlien SelectItem" },
			{ "UITutorialBooster", "OpenBoosters SelectBooster SelectRun" }
		};

		/// <summary>
		/// A button press: calls the method on the active object of the class (Class#N: the Nth
		/// that list shows, Class#Id: the one of that name or id, else the most recently created
		/// one), as the button wired to it in the Inspector would: only a method a button calls,
		/// only on the screen in front and only while that button is shown and enabled. The
		/// argument is converted to the method's parameter type and, where buttons give it, must be
		/// one a shown, enabled one gives. False, reported, when refused.
		/// </summary>
		bool Press(string target, string argument)
		{
			int dot = target.LastIndexOf('.');
			if (dot <= 0 || dot == target.Length - 1)
			{
				output.WriteLine("usage: press Class[#N].Method [arg]");
				return false;
			}

			string methodName = target.Substring(dot + 1);
			List<Component> components;
			int index;
			Type type = Actives(target.Substring(0, dot), out components, out index);
			if (type == null)
			{
				return false;
			}

			string button = null;
			for (Type t = type; button == null && t != null; t = t.BaseType)
			{
				string entry;
				if (Buttons.TryGetValue(t.Name, out entry))
				{
					button = entry.Split(' ').FirstOrDefault(b => b == methodName || b.StartsWith(methodName + ":") || b.StartsWith(methodName + "("));
				}
			}
			if (button == null)
			{
				output.WriteLine("press: no button calls " + type.Name + "." + methodName);
				return false;
			}
			if (index > components.Count || index < 0 || components.Count == 0)
			{
				output.WriteLine("press: no active " + target.Substring(0, dot));
				return false;
			}

			Component component = components[index > 0 ? index - 1 : components.Count - 1];
			if (!InFront(component, methodName))
			{
				output.WriteLine("press: the button of " + type.Name + "." + methodName + " is not in front");
				return false;
			}
			if (button.Contains(":"))
			{
				string field = button.Substring(button.IndexOf(':') + 1);
				Button behind = field.Length == 0 ? component.GetComponent<Button>() : (Button)component.GetType().GetField(field).GetValue(component);
				if (behind == null || !behind.isActiveAndEnabled || !behind.interactable)
				{
					output.WriteLine("press: the button of " + type.Name + "." + methodName + " is hidden or disabled");
					return false;
				}
			}
			int argumentCount = argument == null ? 0 : 1;
			MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.Where(m => m.Name == methodName && m.GetParameters().Length >= argumentCount && m.GetParameters().Skip(argumentCount).All(p => p.IsOptional))
				.OrderBy(m => m.GetParameters().Length)
				.FirstOrDefault();
			if (method == null)
			{
				output.WriteLine("press: " + type.Name + "." + methodName + " takes no " + argumentCount + " argument(s)");
				return false;
			}

			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				try
				{
					values[i] = i < argumentCount ? ConvertArgument(argument, parameters[i].ParameterType) : parameters[i].DefaultValue;
				}
				catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidCastException)
				{
					output.WriteLine("press: bad argument " + argument + " (" + parameters[i].ParameterType.Name + " expected)");
					return false;
				}
			}
			if (button.Contains("("))
			{
				string[] giver = button.Substring(button.IndexOf('(') + 1).TrimEnd(')').Split('.');
				IEnumerable<Component> elements = (IEnumerable<Component>)type.GetField(giver[0]).GetValue(component);
				if (!elements.Any(e => e != null && e.gameObject.activeInHierarchy && e.GetComponentsInChildren<Button>(true).All(b => b.isActiveAndEnabled && b.interactable)
					&& values[0].Equals(System.Convert.ChangeType(e.GetType().GetField(giver[1]).GetValue(e), parameters[0].ParameterType, CultureInfo.InvariantCulture))))
				{
					output.WriteLine("press: no shown button gives " + type.Name + "." + methodName + " " + argument);
					return false;
				}
			}

			try
			{
				method.Invoke(component, values);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		/// <summary>
		/// Whether a press (of that method) or a tap reaches the object: the UI tutorial in course
		/// is over all, and its step shown is the button of the method it is named after (with the
		/// buttons on it, named after theirs), else it waits for a button beneath; beneath, the
		/// pop-up in front of the queue (with a gameplay tutorial step waiting for a transformation,
		/// the omnitrix under it too; with the booster picker, the gameplay HUD's Pause too), or
		/// with none the screen shown, outside the menu's closed sections.
		/// </summary>
		public static bool InFront(Component c, string methodName)
		{
			UITutorial tutorial = c as UITutorial ?? UnityEngine.Object.FindObjectsOfType<UITutorial>().FirstOrDefault(t => t.InCourse);
			GameObject step = tutorial == null ? null : tutorial.TutorialsSteps.FirstOrDefault(s => s.activeSelf);
			if (tutorial != null && (c == tutorial || step != null && tutorial.GetType().GetMethod(step.name) != null))
			{
				return c == tutorial && step != null && (step.name == methodName || step.transform.Find(methodName) != null);
			}

			Ben10PopUpManager popUps = Find<Ben10PopUpManager>();
			UIManager popUp = popUps != null ? popUps.GetPreviousPopUp() : null;
			if (popUp != null && (popUp.GetComponentInChildren<TransformIntoAlienTutorialEvent>() == null || c.GetComponentInParent<UIHUDOmnitrixController>() == null)
				&& !(popUp.PopUpType == (int)Ben10PopUpManager.PopUpType.BoosterPopUp && c is UIHUDGameplay && methodName == "Pause"))
			{
				return Under(c, popUp);
			}
			UIHUDMenuController menu = c.GetComponentInParent<UIHUDMenuController>();
			Component[] sections = menu != null ? new Component[] { menu.StoreController, menu.MapController, menu.TeamSectionController } : new Component[0];
			int section = Array.FindIndex(sections, s => Under(c, s));
			return section < 0 || (menu.IsShowed && section == (int)menu.StartingSection);
		}

		static bool Under(Component c, Component parent)
		{
			Transform t = c.transform;
			while (t != null && t != parent.transform)
			{
				t = t.parent;
			}
			return t != null;
		}

		/// <summary>
		/// The active objects of a class named Class, Class#N or Class#Id, in the order they were
		/// made (with #Id, those of that name or id); index is N (0 when not given). Null, reported,
		/// when no such class.
		/// </summary>
		Type Actives(string name, out List<Component> components, out int index)
		{
			string[] parts = name.Split('#');
			Type type = typeof(Ben10GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0] || t.FullName == parts[0]);
			components = null;
			index = 0;
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				output.WriteLine("no class " + parts[0]);
				return null;
			}

			components = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
				.Where(c => !(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled).ToList();
			if (parts.Length > 1 && !int.TryParse(parts[1], out index))
			{
				components = components.Where(c => c.gameObject.name == parts[1] || Id(c) == parts[1]).ToList();
			}
			return type;
		}

		/// <summary>
		/// The id an object shows, where several of its class are up at once: a store item's, a
		/// booster slot's, a map base's level.
		/// </summary>
		static string Id(Component c)
		{
			UIStoreItem storeItem = c as UIStoreItem;
			return storeItem != null && storeItem.StoreItemData != null ? storeItem.StoreItemData.Id
				: c is UIHUDBoosterComponent ? ((UIHUDBoosterComponent)c).BoosterId
				: c is MapBase ? ((MapBase)c).LevelId : null;
		}

		/// <summary>
		/// Lists the active objects of the class, one a line: #N (what press Class#N takes), the
		/// object's name, the id it shows and whether its own button is disabled.
		/// </summary>
		void List(string name)
		{
			List<Component> components;
			int index;
			if (Actives(name, out components, out index) == null)
			{
				return;
			}
			if (components.Count == 0)
			{
				output.WriteLine("list: no active " + name);
			}
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				string id = Id(c);
				Button button = c.GetComponent<Button>();
				output.WriteLine("#" + (i + 1) + " " + c.gameObject.name + (id != null && id != c.gameObject.name ? " id=" + id : "")
					+ (button != null && !(button.enabled && button.interactable) ? " (button disabled)" : ""));
			}
		}

		static object ConvertArgument(string value, Type type)
		{
			if (type == typeof(string))
			{
				return value;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, value, true);
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
		#endregion

		#region State
		/// <summary>
		/// One line: scene, game mode, level, player state, lane, the run's coins, score and lives
		/// (the hits the player can still take), the profile's lives and coins, the pop-up in front,
		/// the menu (Main, or the open section), then on a boss level the boss. A part not in the
		/// scene shows as "-".
		/// </summary>
		public static string State()
		{
			Ben10GameManager gameManager = Find<Ben10GameManager>();
			GameMode mode = gameManager != null ? gameManager.CurrentGameMode : null;
			string level = SceneManager.GetActiveScene().buildIndex == (int)SceneEnum.Gameplay && gameManager != null ? gameManager.GetCurrentLevelId() : null;

			PlayerController player = Find<PlayerController>();
			PlayerState playerState = player != null && player.ActiveStates.Count > 0 ? player.ActiveStates[0] : null;

			ScoreManager score = Find<ScoreManager>();
			Ben10PlayerManager playerManager = Find<Ben10PlayerManager>();
			PlayerData profile = playerManager != null ? playerManager.Player : null;
			Ben10PopUpManager popUps = Find<Ben10PopUpManager>();
			UIManager popUp = popUps != null ? popUps.GetPreviousPopUp() : null;
			UIHUDMenuController sections = UnityEngine.Object.FindObjectsOfType<UIHUDMenuController>().FirstOrDefault(c => c.IsShowed);

			return string.Format(CultureInfo.InvariantCulture,
				"scene={0} mode={1} level={2} player={3} lane={4} coins={5} score={6} lives={7} profile_lives={8} profile_coins={9} popup={10} menu={11}",
				SceneManager.GetActiveScene().buildIndex,
				mode != null ? ((Ben10GameModeType)mode.GameModeType).ToString() : "-",
				string.IsNullOrEmpty(level) ? "-" : level,
				playerState != null ? ((Ben10PlayerStateEnum)playerState.Id).ToString() : "-",
				player != null ? player.Data.ActualLane.ToString() : "-",
				score != null ? score.Coins.ToString(CultureInfo.InvariantCulture) : "-",
				score != null ? score.Score.ToString(CultureInfo.InvariantCulture) : "-",
				player != null ? player.Data.Lives.ToString(CultureInfo.InvariantCulture) : "-",
				profile != null ? profile.Lives.ToString(CultureInfo.InvariantCulture) : "-",
				profile != null ? profile.SoftCoins.ToString(CultureInfo.InvariantCulture) : "-",
				popUp != null ? ((Ben10PopUpManager.PopUpType)popUp.PopUpType).ToString() : "-",
				sections != null ? sections.StartingSection.ToString() : Find<UIHUDMenu>() != null ? "Main" : "-") + Boss();
		}

		/// <summary>
		/// On a boss level: the boss's state and lives, and the shots flying.
		/// </summary>
		static string Boss()
		{
			Ben10BossEnemyController boss = Find<Ben10BossEnemyController>();
			return boss == null ? "" : string.Format(" boss={0} boss_lives={1} shots={2}",
				boss.ActiveStates != null ? ((BossStateEnum)boss.ActiveStates.Id).ToString() : "-", boss.BossData.Lives, UnityEngine.Object.FindObjectsOfType<Ben10EnemyProjectile>().Length);
		}

		/// <summary>
		/// The enabled component of the class in the scene (a manager replaced by its game
		/// subclass stays on the object, disabled).
		/// </summary>
		static T Find<T>() where T : Behaviour
		{
			return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(b => b.isActiveAndEnabled);
		}
		#endregion
	}
}
