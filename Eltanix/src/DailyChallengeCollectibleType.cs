namespace Eltanix
{
	/// <summary>
	/// Kinds of the daily challenge cards. Collected cards are stored by name (ToString) and read
	/// back with Enum.Parse; None means no card is spawned and the challenge is off.
	/// </summary>
	public enum DailyChallengeCollectibleType
	{
		None,
		SumoBlue,
		SumoGreen,
		SumoOrange,
		SumoPurple,
		SumoRed
	}
}
