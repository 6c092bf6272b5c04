namespace ElvaLia
{
	/// <summary>
	/// Kinds of enemy, as the int EnemyConfig.Type holds them; a win condition lists the kinds it
	/// counts.
	/// </summary>
	public enum EnemyType
	{
	}
}
