namespace ElvaLia
{
	/// <summary>
	/// Zones around the player where the enemy detector looks for targets. Each zone is a box in
	/// the detector's location list; the upper-case names that mean the same zone share its value.
	/// </summary>
	public enum EnemyLocation
	{
		Front,
		FrontLeft,
		FrontRight,
		Left,
		Right,
		Up,
		Down,
		Center,
		Straight,
		AttackMiddle,
		TOP,
		BOTTOM,
		AIR,
		DROP,
		FALL,
		FALL_LEFT,
		FALL_RIGHT,
		JUMP,
		ROLL,
		THROW,
		OBSTACLE,
		RUN_LEFT,
		RUN_RIGHT,
		FRONT_RUN,
		FRONT_WALK,
		BACK_WALK,
		LEFT_WALL,
		RIGHT_WALL,
		CHANGE_LANE_LEFT,
		CHANGE_LANE_RIGHT,

		FRONT = Front,
		FRONT_LEFT = FrontLeft,
		FRONT_RIGHT = FrontRight,
		LEFT = Left,
		RIGHT = Right
	}
}
