namespace Eltanix
{
	/// <summary>
	/// Modified data for a level, activated by an event
	/// </summary>
	public class EventTweakLevelData
	{
		/// <summary>
		/// Id of the modified level data.
		/// </summary>
		public string Id;
	}
}
