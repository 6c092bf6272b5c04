/*
 * Creates enemy state objects by cloning the prefab in EnemyStatesList whose Id matches. Each
 * clone is parented under one shared StateParent and handed the requesting EnemyController. When
 * no StateParent is assigned, Awake finds it by name or creates it. CleanStates destroys all of
 * its children at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElvaLia
{ 
	public class EnemyStatesFactory : MonoBehaviour 
	{
		public List<EnemyState> EnemyStatesList;
		public GameObject StateParent;
		public const string DEFAULT_PARENT_NAME = "EnemyState";
		
		// Use this for initialization
		private void Awake () 
		{
			CheckStateParent();
		}
		
		private void CheckStateParent()
		{
			if (StateParent == null)
			{
				StateParent = GameObject.Find(DEFAULT_PARENT_NAME);
				if (StateParent == null)
				{
					StateParent = new GameObject(DEFAULT_PARENT_NAME);
				}
			}
		}
		
		public EnemyState Create(int _stateId, EnemyController _enemyController)
		{
			EnemyState instance = GetEnemyState(_stateId);
			if (instance != null)
			{
				instance.EnemyController = _enemyController;
			}
			else
			{
				// An unknown id only logs a warning; callers receive null.
				Debug.LogWarning("[EnemyStatesFactory] El estado " + _stateId + " No esta cargado en la lista de estados");
			}

			return instance;
		}

		protected EnemyState GetEnemyState(int _stateId)
		{
			EnemyState state = null;
			
			foreach (EnemyState item in EnemyStatesList)
			{
				// The first matching prefab wins; later duplicates with the same Id are never
				// used.
				if (item != null && item.Id == _stateId)
				{
					state = GameObject.Instantiate(item) as EnemyState;
					state.transform.parent = StateParent.transform;
					state.transform.SetAsLastSibling();
					break;
				}
			}
			
			return state;
		}
		
		public void CleanStates()
		{
			if (StateParent != null)
			{
				int count = StateParent.transform.childCount;
				// The count is read once and child 0 is destroyed on each pass, since
				// DestroyImmediate removes it at once and shifts the rest down.
				for (int i = 0; i < count; i++)
				{
					GameObject.DestroyImmediate(StateParent.transform.GetChild(0).gameObject);
				}
			}
		}
	}
}
