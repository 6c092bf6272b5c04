namespace Eltanix
{
	/// <summary>
	/// Indices into the player lives list of Ben10PlayerManager.GetDividedPlayerLives(): the
	/// character's own lives first, then the lives given by the equipped item.
	/// </summary>
	public enum EDividedLivesNames
	{
		CurrentLives,
		MaxLives
	}
}
