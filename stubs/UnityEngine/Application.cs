// Stand-in for the engine's Application and Screen, only the members this project calls.
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { English = 10, French = 14, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37 }

	public static class Application
	{
		/// <summary>The folder in GAME_DATA_DIR, else ~/.local/share/eltanix.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "eltanix") : dir;
			}
		}
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;

		/// <summary>Set by Quit; the start reads it and ends the run.</summary>
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static float dpi { get { return 320f; } }
	}
}
