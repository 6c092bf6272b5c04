using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Mission of a boss-hit win condition (BossHit, HexHit, AnimoHit, ZombozoHit): the boss
	/// reports each hit to the MissionManager, and this mission also keeps which hit buttons have
	/// been struck, so that the HUD can switch them off.
	/// </summary>
	public class BossHitMissionController : MissionController
	{
		/// <summary>
		/// Indexes of the hit buttons struck so far.
		/// </summary>
		public List<int> BossButtonsHits = new List<int>();

		protected virtual void OnEnable()
		{
			Ben10BossEnemyController.OnBossHurt += HandleOnBossHurt;
		}

		protected virtual void OnDisable()
		{
			Ben10BossEnemyController.OnBossHurt -= HandleOnBossHurt;
		}

		public override void Init(WinConditionData missionData)
		{
			base.Init(missionData);
			BossButtonsHits.Clear();
		}

		/// <summary>
		/// Runs before the boss reports the hit, so the buttons are known when the mission is
		/// updated.
		/// </summary>
		protected virtual void HandleOnBossHurt(int buttonIndex)
		{
			if (buttonIndex >= 0 && !BossButtonsHits.Contains(buttonIndex))
			{
				BossButtonsHits.Add(buttonIndex);
			}
		}
	}
}
