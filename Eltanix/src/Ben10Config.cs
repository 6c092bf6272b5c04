namespace Eltanix
{
	/// <summary>
	/// Types of analytics controllers used par platform
	/// E.g. Comscore to track events
	/// </summary>
	public enum Ben10AnalyticControllerType
	{
		AdobeCloudMarketing,
		Comscore,
		Upsight
	}

	/// <summary>
	/// Types of data controllers used par platform
	/// E.g. Static models of data
	/// </summary>
	public enum Ben10DataControllerType
	{
		GameSettings,
		Levels,
		Modules,
		ModuleObjects,
		Player,
		Store,
		Items,
		Boosters,
		Characters,
		Tutorials,
		Omnitrix,
		Chests,
		LevelChests,
		Archievements
	}

	/// <summary>
	/// Gameplay section for state machine
	/// </summary>
	public enum Ben10GameModeType
	{
		/// <summary>
		/// None is zero, so an unassigned mode field reads as no section rather than Splash.
		/// </summary>
		None,
		Splash,
		Menu,
		Gameplay,
		GameplayInfinite,
		Story,
		Invalid = 0,
		Loading = Menu
	}
}
