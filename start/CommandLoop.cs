using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using ElvaLia;
using Eltanix;

namespace Start
{
	/// <summary>
	/// Runs the game from text commands, one a line: frames N, tap, swipe left|right|up|down,
	/// key A, press Class.Method [arg], state, quit. After each command a few frames run, so that
	/// what the command starts shows in the log.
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
						output.WriteLine("usage: press Class.Method [arg]");
						return;
					}
					Press(words[1], words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : null);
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
		/// A button press: calls the public method on the active object of the class (the most
		/// recently created one when there are several), as a button wired in the Inspector would.
		/// The argument is converted to the method's parameter type.
		/// </summary>
		void Press(string target, string argument)
		{
			int dot = target.LastIndexOf('.');
			if (dot <= 0 || dot == target.Length - 1)
			{
				output.WriteLine("usage: press Class.Method [arg]");
				return;
			}

			string className = target.Substring(0, dot);
			string methodName = target.Substring(dot + 1);
			Type type = typeof(Ben10GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == className || t.FullName == className);
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				output.WriteLine("press: no class " + className);
				return;
			}

			Component component = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
				.LastOrDefault(c => !(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled);
			if (component == null)
			{
				output.WriteLine("press: no active " + className);
				return;
			}

			int argumentCount = argument == null ? 0 : 1;
			MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.Where(m => m.Name == methodName && m.GetParameters().Length >= argumentCount && m.GetParameters().Skip(argumentCount).All(p => p.IsOptional))
				.OrderBy(m => m.GetParameters().Length)
				.FirstOrDefault();
			if (method == null)
			{
				output.WriteLine("press: no public method " + methodName + " on " + className + " taking " + argumentCount + " argument(s)");
				return;
			}

			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				values[i] = i < argumentCount ? ConvertArgument(argument, parameters[i].ParameterType) : parameters[i].DefaultValue;
			}

			try
			{
				method.Invoke(component, values);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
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
