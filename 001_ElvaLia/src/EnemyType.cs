namespace ElvaLia
{
	/// <summary>
	/// Kinds of enemy, as the int EnemyConfig.Type holds them; a win condition lists the kinds it
	/// counts. Which enemy each kind is depends on the map (e.g. Ground is the hoverbot on the
	/// first map and the teddy bear on the second).
	/// </summary>
	public enum EnemyType
	{
		Ground = 0,
		Flying = 1,
		Shooting = 2,
		Heavy = 3
	}
}
