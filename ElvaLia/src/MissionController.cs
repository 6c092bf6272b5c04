using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Follows one win condition of the level being played: the amount to reach and the amount
	/// reached so far. MissionManager feeds it and raises the mission events.
	/// </summary>
	public class MissionController : MonoBehaviour
	{
		/// <summary>
		/// Progress of a mission: the goal's amount and the amount reached.
		/// </summary>
		public class MissionStateData
		{
			public float ObjectiveCount;
			public float CurrentObjectiveCount;
		}

		/// <summary>
		/// The win condition type a prefab of this controller is used for (MissionManager).
		/// </summary>
		public int MissionType;

		public WinConditionData MissionData { get; protected set; }

		public MissionStateData MissionState { get; protected set; }

		/// <summary>
		/// Starts following the win condition from zero.
		/// </summary>
		public virtual void Init(WinConditionData missionData)
		{
			MissionData = missionData;
			MissionState = new MissionStateData();
			MissionState.ObjectiveCount = missionData != null ? missionData.Quantity : 0;
			MissionState.CurrentObjectiveCount = 0;
		}

		public virtual bool IsCompleted()
		{
			return MissionState != null && MissionState.CurrentObjectiveCount >= MissionState.ObjectiveCount;
		}

		/// <summary>
		/// Sets the amount reached; returns whether it changed. A completed mission keeps its
		/// amount.
		/// </summary>
		public virtual bool SetProgress(float value)
		{
			bool changed = false;
			if (MissionState != null && !IsCompleted() && value != MissionState.CurrentObjectiveCount)
			{
				MissionState.CurrentObjectiveCount = value;
				changed = true;
			}
			return changed;
		}

		/// <summary>
		/// Whether a killed enemy counts for this mission. Enemy-kind goals count only the kinds
		/// their data lists.
		/// </summary>
		public virtual bool CountsEnemy(EnemyController enemy)
		{
			bool counts = enemy != null;
			Eltanix.Ben10WinConditionData data = MissionData as Eltanix.Ben10WinConditionData;
			if (counts && MissionData != null && MissionData.Type == (int)Eltanix.Ben10WinConditionType.KillEnemiesByType)
			{
				counts = data != null && data.ValidEnemyTypes != null && enemy.EnemyConfig != null && data.ValidEnemyTypes.Contains(enemy.EnemyConfig.Type);
			}
			return counts;
		}
	}
}
