using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// The big robot boss. It comes down in front of the player, who can enter it through its door:
	/// BossInteriorControllerTrigger then swaps the outside (Interior, Mesh, DoorCollider) for the
	/// module inside it (InteriorModule).
	/// </summary>
	public class Ben10BigBotBossController : Ben10BossEnemyController
	{
		public Collider DoorCollider;
		public GameObject Interior;
		public GameObject InteriorModule;
		public GameObject Mesh;

		/// <summary>
		/// The state the robot starts in when spawned.
		/// </summary>
		public BossStateEnum InitialState = BossStateEnum.GoDown;

		public override void Init()
		{
			base.Init();
			ChangeState((int)InitialState);
		}
	}
}
