using System;

namespace Start
{
	/// <summary>
	/// The engine's part of the game: registers the scenes, loads the splash scene and steps
	/// frames, fed by the commands read from standard input (see CommandLoop).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.Register();
			new CommandLoop(Console.Out).Run(Console.In);
			return 0;
		}
	}
}
