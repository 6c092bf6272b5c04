namespace ElvaLia
{
	/// <summary>
	/// What a collision with a module object does to the player: Run lands and keeps running,
	/// Block kills, Hurt takes a hit, Return bounces back from a side wall. Climb, Kill and Move are
	/// read by the game's own checks (climbable tops, lane shifts after a front hit).
	/// </summary>
	public enum CollisionAction
	{
		None,
		Run,
		Block,
		Hurt,
		Return,
		Climb,
		Kill,
		Move
	}
}
