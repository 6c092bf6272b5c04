// Stand-in for the engine's Debug, only the members this project calls: one line on standard output per message.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public sealed class Logger
		{
			public bool logEnabled = true;
		}

		public static readonly Logger logger = new Logger();
		/// <summary>
		/// Always true in this stub; in Unity it is false in a non-development player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(string kind, object message)
		{
			if (!logger.logEnabled) return;
			string text = kind + (message == null ? "Null" : message.ToString());
			Console.Out.WriteLine(text.Replace("\r", "").Replace("\n", " | "));
		}
	}
}
