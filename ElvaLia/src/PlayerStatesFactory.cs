/*
 * Builds player state instances on demand from a list of prefab PlayerStates. CreateState collects
 * every prefab whose Id matches and lets SelectCorrectState pick one. It then clones that prefab
 * under a shared parent object and wires it to the given PlayerController. Awake makes sure the
 * parent exists, finding it by name or creating it, and CleanStates destroys all of its children.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElvaLia {

	public class PlayerStatesFactory : MonoBehaviour {

		public const string DEFAULT_PARENT_NAME = "PlayerStates";

		public List<PlayerState> PlayerStateList;
		public GameObject StateParent;

		private void Awake() {
			CheckStateParent();
		}

		public virtual PlayerState CreateState(int _stateId, PlayerController playerController) {
			PlayerState state = GetPlayerState(_stateId, playerController);
			if (state == null) {
				Debug.LogWarning("[PlayerStatesFactory] El estado (" + _stateId + ") No esta cargado en la lista de estados.");
			}
			return state;
		}

		protected virtual PlayerState GetPlayerState(int _stateId, PlayerController playerController) {
			PlayerState state = null;
			List<PlayerState> statesList = new List<PlayerState>();
			foreach (var s in PlayerStateList) {
				if (s != null && s.Id == _stateId) {
					statesList.Add(s);
				}
			}
			PlayerState prefabState = SelectCorrectState(statesList, playerController);
			if (prefabState != null) {
				state = InstantiatePlayerState(prefabState, playerController);
			}

			return state;
		}

		protected virtual PlayerState SelectCorrectState(List<PlayerState> states, PlayerController playerController) {
			PlayerState state = null;
			if (states != null && states.Count > 0) {
				// When several prefabs share an Id, list order decides which one is used unless a
				// subclass overrides this method.
				state = states[0];
			}
			return state;
		}

		/// <summary>
		/// GetPlayerState only calls this when an entry matched, so the prefab is not null.
		/// </summary>
		protected virtual PlayerState InstantiatePlayerState(PlayerState statePrefab, PlayerController playerController) {
			PlayerState instance = Instantiate(statePrefab);
			instance.transform.parent = StateParent.transform;
			instance.transform.SetAsLastSibling();
			instance.PlayerController = playerController;
			return instance;
		}

		protected virtual void CheckStateParent() {
			if (StateParent == null) {
				StateParent = GameObject.Find(DEFAULT_PARENT_NAME);
				if (StateParent == null) {
					StateParent = new GameObject(DEFAULT_PARENT_NAME);
				}
			}
		}

		public virtual void CleanStates() {
			if (StateParent != null) {
				int count = StateParent.transform.childCount;
				for(int i = 0; i < count; i++) {
					// Uses index 0 on every pass because DestroyImmediate removes the child at
					// once and the rest shift down; the count is read once before the loop.
					DestroyImmediate(StateParent.transform.GetChild(0).gameObject);
				}
			}
		}
	}
}
