namespace ElvaLia
{
	/// <summary>
	/// Ids of the enemy states, matched with EnemyState.Id of the state prefabs in the
	/// EnemyStatesFactory list. Cast to int where a state id is expected.
	/// </summary>
	public enum EnemyStatesEnum
	{
		Idle = 0,
		Idle2 = 1,
		Back = 2,
		Die = 3,
		Damage = 4,
		Thrown = 5,
		Avoided = 6
	}
}
