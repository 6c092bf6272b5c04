using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Makes an enemy react to the player: each detector fires its state once when the player
	/// comes within its Distance (along z) of the enemy. Fired detectors stay off until restored.
	/// </summary>
	public class EnemyDetectors : MonoBehaviour
	{
		[Serializable]
		public class EnemyDetectorsData
		{
			public EnemyStatesEnum State = EnemyStatesEnum.Idle;
			public bool IsActive = true;
			public float Distance = 20.0f;

			[NonSerialized]
			public bool InitialIsActive = true;
		}

		public List<EnemyDetectorsData> DetectorsData = new List<EnemyDetectorsData>();

		protected EnemyController Controller = null;

		protected virtual void OnEnable()
		{
			Controller = GetComponent<EnemyController>();

			foreach (EnemyDetectorsData detector in DetectorsData)
			{
				detector.InitialIsActive = detector.IsActive;
			}
		}

		protected virtual void OnDisable()
		{
			RestoreDetectorsData();
		}

		protected virtual void Update()
		{
			PlayerController player = Singleton<GameManager>.Instance.PlayerManager.PlayerController;

			if (Controller == null || Controller.Defeated || Controller.IsStateLocked || player == null)
			{
				return;
			}

			float distance = transform.position.z - player.transform.position.z;

			// Detectors fire in list order; when several come in range in one frame the last
			// state started is the one that stays.
			foreach (EnemyDetectorsData detector in DetectorsData)
			{
				if (detector.IsActive && distance >= 0 && distance <= detector.Distance)
				{
					detector.IsActive = false;
					CallEnemyAction((int)detector.State);
				}
			}
		}

		protected virtual void CallEnemyAction(int State)
		{
			Controller.ChangeState(State, true);
		}

		/// <summary>
		/// Puts every detector back to the flag it had when the enemy was enabled.
		/// </summary>
		public void RestoreDetectorsData()
		{
			foreach (EnemyDetectorsData detector in DetectorsData)
			{
				detector.IsActive = detector.InitialIsActive;
			}
		}

		public void ActivateAllStatesDetectors()
		{
			foreach (EnemyDetectorsData detector in DetectorsData)
			{
				detector.IsActive = true;
			}
		}
	}
}
