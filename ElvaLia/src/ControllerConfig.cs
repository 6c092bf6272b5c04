using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// How a character moves, jumps, falls, rolls, wall-runs, defends and attacks. It sits on the
	/// character; the PlayerController reads the current character's config for every move.
	/// </summary>
	public class ControllerConfig : MonoBehaviour
	{
		/// <summary>
		/// "DefaultController" is the main character's controller; its states play their sounds.
		/// </summary>
		public string ControllerId = "DefaultController";

		public MoveConfig MoveConfig = new MoveConfig
		{
			RunSpeed = 10f,
			MaxVelocity = 20f,
			Acceleration = 0.2f,
			MoveSpeed = 10f
		};

		public JumpConfig JumpConfig = new JumpConfig
		{
			CanDoubleJump = true,
			CanFly = false,
			JumpHeight = 2.5f,
			JumpTime = 0.4f,
			JumpVelocity = 10f,
			DoubleJumpMultiplier = 1f,
			JumpAfterAboveAttackMultiplier = 0.5f,
			JumpCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.8f), new Keyframe(1f, 1f))
		};

		public FallConfig FallConfig = new FallConfig
		{
			FallCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, -1f)),
			FallHeight = 2.5f,
			FallVelocity = 0.4f,
			FastFallVelocity = 20f
		};

		public DropConfig DropConfig = new DropConfig
		{
			DropVelocity = 40f
		};

		public RollConfig RollConfig = new RollConfig
		{
			CanRoll = true,
			RollDistance = 8f
		};

		public WallRunConfig WallRunConfig = new WallRunConfig
		{
			CanWallRun = true,
			InfiniteWallRun = false
		};

		public InvulnerabilityConfig InvulnerabilityConfig = new InvulnerabilityConfig
		{
			IsActive = false
		};

		public CharacterControllerConfig CharacterControllerConfig = new CharacterControllerConfig
		{
			Center = new Vector3(0f, 1f, 0f),
			Height = 2f
		};

		public DefenseConfig DefenseConfig = new DefenseConfig
		{
			AffectedByEnemies = true,
			AffectedByObstacles = true,
			AffectedByProjectiles = true,
			DestroyCollidedObject = false,
			DefendingTime = 3f
		};

		public AttackConfig AttackConfig = new AttackConfig
		{
			AttackSpeed = 20f,
			RollAttackSpeed = 20f,
			RollAttackDistance = 8f,
			MoveAttackCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)),
			ProjectilePath = string.Empty
		};
	}
}
