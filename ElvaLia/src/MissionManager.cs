using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Turns the win conditions of the level being played into missions and follows them with
	/// the run's events (meters, coins, score, time, objects collected, enemies killed,
	/// transformations); other code reports progress
	/// with AddProgress. Raises an event when a mission changes, is completed, or all are.
	/// </summary>
	public class MissionManager : MonoBehaviour
	{
		#region Events
		public static event Action<MissionController> OnMissionUpdated;
		public static event Action<MissionController> OnMissionCompleted;
		public static event Action OnAllMissionsCompleted;
		#endregion

		#region Public vars
		/// <summary>
		/// Controllers used for particular win condition types (by MissionType); any other type
		/// gets a plain MissionController.
		/// </summary>
		public List<MissionController> MissionPrefabs = new List<MissionController>();

		public List<MissionController> Missions = new List<MissionController>();

		public bool IsInitialized { get; protected set; }
		#endregion

		#region Unity methods
		protected virtual void OnEnable()
		{
			PlayerController.OnMetersUpdated += HandleOnMetersUpdated;
			ScoreManager.OnCoinsUpdated += HandleOnCoinsUpdated;
			ScoreManager.OnScoreUpdated += HandleOnScoreUpdated;
			ScoreManager.OnCollectibleCollected += HandleOnCollectibleCollected;
			DestructibleObject.OnDied += HandleOnEnemyDied;
			Eltanix.TransformationManager.OnTransformed += HandleOnTransformed;
		}

		protected virtual void OnDisable()
		{
			PlayerController.OnMetersUpdated -= HandleOnMetersUpdated;
			ScoreManager.OnCoinsUpdated -= HandleOnCoinsUpdated;
			ScoreManager.OnScoreUpdated -= HandleOnScoreUpdated;
			ScoreManager.OnCollectibleCollected -= HandleOnCollectibleCollected;
			DestructibleObject.OnDied -= HandleOnEnemyDied;
			Eltanix.TransformationManager.OnTransformed -= HandleOnTransformed;
		}

		/// <summary>
		/// Time goals count the seconds played (game time, so not while paused).
		/// </summary>
		protected virtual void Update()
		{
			foreach (MissionController mission in GetMissions((int)Eltanix.Ben10WinConditionType.Time))
			{
				UpdateMission(mission, mission.MissionState.CurrentObjectiveCount + Time.deltaTime);
			}
		}
		#endregion

		#region Public methods
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				ClearMissions();
				IsInitialized = true;
			}
		}

		/// <summary>
		/// Replaces the missions with one per win condition of the level; none for an unknown
		/// level.
		/// </summary>
		public virtual void LoadMissions(string levelId)
		{
			ClearMissions();

			LevelData level = Singleton<LevelManager>.Instance.GetLevel(levelId);
			if (level != null && level.Setting != null && level.Setting.WinConditions != null)
			{
				foreach (WinConditionData winCondition in level.Setting.WinConditions)
				{
					if (winCondition != null)
					{
						MissionController mission = CreateMissionController(winCondition);
						mission.Init(winCondition);
						Missions.Add(mission);
					}
				}
			}
		}

		/// <summary>
		/// The mission following this win condition: the same data object, else the first of the
		/// same type; null when none.
		/// </summary>
		public virtual MissionController GetMissionControllerByType(WinConditionData data)
		{
			MissionController result = null;
			if (data != null)
			{
				result = Missions.Find(m => m.MissionData == data);
				if (result == null)
				{
					result = Missions.Find(m => m.MissionData != null && m.MissionData.Type == data.Type);
				}
			}
			return result;
		}

		/// <summary>
		/// How many of the current missions are completed.
		/// </summary>
		public virtual int GetCurrentMissionsCompleted()
		{
			int completed = 0;
			foreach (MissionController mission in Missions)
			{
				if (mission.IsCompleted())
				{
					completed++;
				}
			}
			return completed;
		}

		/// <summary>
		/// Adds the amount to every mission of the win condition type, e.g. a boss hit.
		/// </summary>
		public virtual void AddProgress(int missionType, float amount)
		{
			foreach (MissionController mission in GetMissions(missionType))
			{
				UpdateMission(mission, mission.MissionState.CurrentObjectiveCount + amount);
			}
		}
		#endregion

		#region Protected methods
		protected virtual MissionController CreateMissionController(WinConditionData winCondition)
		{
			MissionController prefab = MissionPrefabs.Find(p => p != null && p.MissionType == winCondition.Type);
			MissionController mission = prefab != null ? Instantiate(prefab) : new GameObject("Mission_" + winCondition.Type).AddComponent<MissionController>();
			mission.transform.SetParent(transform);
			return mission;
		}

		protected virtual void ClearMissions()
		{
			foreach (MissionController mission in Missions)
			{
				if (mission != null)
				{
					Destroy(mission.gameObject);
				}
			}
			Missions = new List<MissionController>();
		}

		protected virtual List<MissionController> GetMissions(int missionType)
		{
			return Missions.FindAll(m => m != null && m.MissionData != null && m.MissionData.Type == missionType);
		}

		/// <summary>
		/// Sets a mission's amount and raises the events: updated, then completed when it has just
		/// been reached, then all completed when it was the last one.
		/// </summary>
		protected virtual void UpdateMission(MissionController mission, float value)
		{
			bool wasCompleted = mission.IsCompleted();
			if (mission.SetProgress(value))
			{
				if (OnMissionUpdated != null)
				{
					OnMissionUpdated(mission);
				}

				if (!wasCompleted && mission.IsCompleted())
				{
					if (OnMissionCompleted != null)
					{
						OnMissionCompleted(mission);
					}

					if (GetCurrentMissionsCompleted() == Missions.Count && OnAllMissionsCompleted != null)
					{
						OnAllMissionsCompleted();
					}
				}
			}
		}

		protected virtual void HandleOnMetersUpdated(float meters)
		{
			foreach (MissionController mission in GetMissions((int)Eltanix.Ben10WinConditionType.Meters))
			{
				UpdateMission(mission, meters);
			}
		}

		protected virtual void HandleOnCoinsUpdated(float coins)
		{
			foreach (MissionController mission in GetMissions((int)Eltanix.Ben10WinConditionType.Coins))
			{
				UpdateMission(mission, coins);
			}
		}

		protected virtual void HandleOnScoreUpdated(float score)
		{
			foreach (MissionController mission in GetMissions((int)Eltanix.Ben10WinConditionType.Score))
			{
				UpdateMission(mission, score);
			}
		}

		/// <summary>
		/// Collect goals count the collected objects other than coins.
		/// </summary>
		protected virtual void HandleOnCollectibleCollected(Collectible collectible)
		{
			if (!(collectible is Coin))
			{
				AddProgress((int)Eltanix.Ben10WinConditionType.Collect, 1);
			}
		}

		protected virtual void HandleOnTransformed(GameCharacter character)
		{
			AddProgress((int)Eltanix.Ben10WinConditionType.Transformations, 1);
		}

		protected virtual void HandleOnEnemyDied(DestructibleObject destructibleObject)
		{
			EnemyController enemy = destructibleObject as EnemyController;
			if (enemy != null)
			{
				List<MissionController> missions = GetMissions((int)Eltanix.Ben10WinConditionType.KillEnemies);
				missions.AddRange(GetMissions((int)Eltanix.Ben10WinConditionType.KillEnemiesByType));
				foreach (MissionController mission in missions)
				{
					if (mission.CountsEnemy(enemy))
					{
						UpdateMission(mission, mission.MissionState.CurrentObjectiveCount + 1);
					}
				}
			}
		}
		#endregion
	}
}
