/*
 * Builds boss states by cloning the list entry whose Id matches the requested number and giving
 * the clone the boss controller. Clones live under one holder object, which is taken from the
 * field, found by name or created in Awake. Each Create call first queues destruction of the
 * holder's existing children, so only the new state survives.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Eltanix {
	public class BossStatesFactory : MonoBehaviour {
		public List<BossEnemyState> BossStatesList;

		public GameObject StateParent;

		public const string DEFAULT_PARENT_NAME = "BossState";

		private void Awake() {
			CheckStateParent();
		}

		private void CheckStateParent() {
			if (StateParent == null) {
				StateParent = GameObject.Find(DEFAULT_PARENT_NAME);
				if (StateParent == null) {
					StateParent = new GameObject(DEFAULT_PARENT_NAME);
				}
			}
		}

		public BossEnemyState Create(int _stateId, Ben10BossEnemyController _bossController) {
			// Cleaning before cloning keeps the new state out of the destroy loop.
			CleanStates();
			BossEnemyState enemyState = GetEnemyState(_stateId);
			if (enemyState != null) {
				enemyState.BossController = _bossController;
			} else {
				// An unknown Id returns null, so callers must handle a missing state.
				Debug.LogWarning("[BoosStatesFactory] El estado " + _stateId + " No esta cargado en la lista de estados");
			}
			return enemyState;
		}

		protected BossEnemyState GetEnemyState(int _stateId) {
			BossEnemyState bossEnemyState = null;
			foreach (BossEnemyState bossStates in BossStatesList) {
				// Null list entries are skipped, and the first matching Id wins.
				if (bossStates != null && bossStates.Id == _stateId) {
					bossEnemyState = Object.Instantiate(bossStates);
					bossEnemyState.transform.parent = StateParent.transform;
					bossEnemyState.transform.SetAsLastSibling();
					break;
				}
			}
			return bossEnemyState;
		}

		public void CleanStates() {
			if (StateParent != null) {
				int childCount = StateParent.transform.childCount;
				for (int i = 0; i < childCount; i++) {
					Object.Destroy(StateParent.transform.GetChild(i).gameObject);
				}
			}
		}
	}
}
