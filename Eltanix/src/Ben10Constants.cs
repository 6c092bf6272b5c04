/*
 * Declares the game's shared enums for menus, languages, player and boss states, win conditions,
 * collectibles, scenes, chests, respawn lanes and achievements, with no logic of their own. Each
 * member without an explicit value takes the previous member's number plus one, starting at 0, so
 * inserting a member anywhere but the end renumbers every member after it.
 */
namespace Eltanix
{
	public enum MenuSection
	{
		Store,
		Map,
		Team,
		None
	}

	/// <summary>
	/// Default is 0, so a Language field that is never assigned reads as Default.
	/// </summary>
	public enum Language
	{
		Default,
		En,
		Fr,
		It,
		Ru,
		Tr,
		Es,
		Pt,
		Ko,
		Ja
	}

	/// <summary>
	/// Numbered in declared order from None = 0, so the last member, CurrentHurt, is 86; both new
	/// and reordered states shift these numbers.
	/// </summary>
	public enum Ben10PlayerStateEnum
	{
		None,
		Run,
		Jump,
		Roll,
		ChangeLane,
		ChangeLaneLeft,
		ChangeLaneRight,
		Fall,
		FastFall,
		Drop,
		WallRun,
		WallRunJump,
		WallRunRoll,
		WallRunFall,
		WallRunChangeLane,
		WallRunChangeLaneLeft,
		WallRunChangeLaneRight,
		WallRunTap,
		Die,
		Defend,
		LoseLife,
		Tap,
		DoubleTap,
		ReturnToTrack,
		AttackFromAbove,
		DoubleJump,
		ReturnToTrackLeft,
		ReturnToTrackRight,
		WallRunLeft,
		WallRunRight,
		JumpChangeLaneLeft,
		JumpChangeLaneRight,
		FallChangeLaneLeft,
		FallChangeLaneRight,
		WallRunRollLeft,
		WallRunRollRight,
		WallRunJumpLeft,
		WallRunJumpRight,
		WallRunFallRight,
		WallRunFallLeft,
		FallDoubleJump,
		FastFallDoubleJump,
		LeftAttack,
		RightAttack,
		AttackEnemy,
		FrontAttack,
		UpAttack,
		Shoot,
		DropAttack,
		AttackOnAir,
		FrontHitAttack,
		LeftHitAttack,
		RightHitAttack,
		UpHitAttack,
		DropHitAttack,
		AvoidEnemyFront,
		AvoidEnemyRight,
		AvoidEnemyLeft,
		AvoidEnemyUp,
		Idle,
		LeaveRustbucket,
		RightAttackOnAir,
		LeftAttackOnAir,
		ThrowObjects,
		SuperJump,
		FallAfterAvoid,
		FallJump,
		UpgradeTranformation,
		ChangeRightToTransform,
		ChangeLeftToTransform,
		FrontMoveToTransform,
		FlyJump,
		JumpToTransform,
		RightHitBoxAttack,
		LeftHitBoxAttack,	
		SlideLeft,
		SlideRight,
		VerticalJumpLeft,
		VerticalJumpRight,
		Respawn,
		FourArms_Rage,
		Cannonbolt_FireRush,
		AlienKamenHit,
		AlienXDownHurt,
		AlienXDownRecover,
		AlienXStart,
		CurrentHurt,
	}

	public enum BossHitButtonState
	{
		On,
		Off
	}	

	/// <summary>
	/// Count is 4, one past Up = 3, so it equals the number of real positions and can size arrays
	/// or bound loops over them.
	/// </summary>
	public enum AlienSelectionPosition
	{
		Left,
		Down,
		Right,
		Up,
		Count
	}	

	/// <summary>
	/// None is 0, so a freshly created boss state value starts as None.
	/// </summary>
	public enum BossStateEnum
	{
		None,
		Advance,
		Attack,
		Landing,
		GoUp,
		Idle,
		Hurt,
		Shoot,
		GoDown,
		ShootCharge,
		IdleShoot,
		ChangeLaneRight,
		ChangeLaneLeft,
		GroundShoot,
		GroundChargeShoot,
		GroundIdle,
		Die,
		DieAdvance,
		DieLanding,	
		Jump,
		AdvanceFaster,
		Stop,
		Catch
	}

	public enum BossChangeLaneDirecction
	{
		Right,
		Left
	}

	public enum Ben10WinConditionType
	{
		None,
		Meters,
		Time,
		Coins,
		KillEnemies,
		KillEnemiesByType,
		KillEnemiesByAction,
		Score,
		Altitude,
		Collect,
		Action,
		Transformations,
		BossHit,
		HexHit,
		AnimoHit,
		ZombozoHit
	}

	/// <summary>
	/// Behaviours to jump over collider enemy (behaviours to set in original generator to be caught by player)
	/// </summary>
	public enum AttackLaneEnum
	{
		Left,
		Front,
		Right
	}
	
	public enum MapPlayerIndicatorAvatarDirection
	{
		Right,
		RightUp,
		Up,
		LeftUp,
		Left
	}
	
	public enum Ben10CollectibleType
	{
		None,
		Coin,
		CoinPack,
		Challenge,
		Chest
	}

	public enum SceneEnum
	{
		PreSplash,
		Splash,
		Gameplay,
		Story
	}

	public enum EventType
	{
		Normal,
		Weekend
	}

	public enum ChestCategory
	{
		None,
		Generic,
		Ben,
		FourArms,
		HeatBlast,
		DiamondHead,
		XLR8,
		CannonBolt,
		Overflow,
		Upgrade,
		Wildvine,
		GreyMatter,
		Stinkfly
	}

	/// <summary>
	/// Respawn values according to lane collider
	/// </summary>
	public enum RespawnOffsetLane { 
		/// <summary>
		/// None is -100, well outside the -3..3 range of real offsets, so it cannot be mistaken for
		/// a lane shift; for the others, the sign gives the side (left negative) and the size gives
		/// the lane count, e.g. TwoLeft = -2.
		/// </summary>
		None = -100, 
		OneLeft = -1,
		OneRight = 1,
		TwoLeft = -2,
		TwoRight = 2,
		ThreeLeft = -3,
		ThreeRight = 3,
		/// <summary>
		/// Zero is declared last but is 0, so default(RespawnOffsetLane) is Zero, not None.
		/// </summary>
		Zero = 0,
	}

	/// <summary>
	/// None is 0, so an unset achievement type reads as None.
	/// </summary>
	public enum ArchievementType
	{
		None,
		AvoidEnemies,
		KillEnemies,
		Jump,
		JumpObstacle,
		CollectCoins,
		Meters,
		Levels,
		Die,
		SpendCoin,
		TransformInto,
		Gate,
		JumpEnemy,
		Fly,
		KillEnemyShooting,
		KillEnemyJumping,
		KillEnemyHitting,
		MetersOnWall,
		CollectObject
	}
}
