using UnityEngine;
using System;
using System.Collections.Generic;
using Eltanix;

namespace ElvaLia
{
	/// <summary>
	/// Shows pop-ups by id and keeps them in a queue: the first one is in front, the ones after it
	/// wait under it and come back in front when it is dismissed. Each pop-up is a prefab whose
	/// root carries a UIWindowManager with the pop-up id as PopUpType; instances are kept in a
	/// cache until ClearCache, or until shown again once dismissed. Every open window hears of
	/// each pop-up shown or dismissed.
	/// </summary>
	public class PopUpManager : Singleton<PopUpManager>
	{
		#region Public Variables

		/// <summary>
		/// Resources folder of the pop-up prefabs, each named after its id.
		/// </summary>
		public string PopUpsPath = "UI/PopUps/";

		public static event Action<UIManager> OnPopUpDismissed;

		public bool IsInitialized { get; protected set; }

		#endregion

		#region Protected Variables

		protected List<UIWindowManager> PopUpsQueue = new List<UIWindowManager>();
		protected Dictionary<int, UIWindowManager> Cache = new Dictionary<int, UIWindowManager>();

		#endregion

		#region Public Functions

		/// <summary>
		/// Starts with an empty queue; once per instance unless forceLoad is passed.
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				PopUpsQueue.Clear();
				IsInitialized = true;
			}
		}

		/// <summary>
		/// Puts the pop-up in front and opens it. With dismissPrevious the pop-up that was in front
		/// is dismissed; otherwise it waits under the new one.
		/// </summary>
		public virtual UIManager Show(int popUpId, bool dismissPrevious = false)
		{
			UIWindowManager popUp = GetPopUp(popUpId);

			if (popUp == null)
			{
				Debug.LogWarning("PopUpManager: no pop-up with id " + popUpId);
				return null;
			}

			UIWindowManager previous = GetFirstPopUp();
			PopUpsQueue.Remove(popUp);

			if (dismissPrevious && previous != null && previous != popUp)
			{
				PopUpsQueue.Remove(previous);
				previous.gameObject.SetActive(false);
			}
			else
			{
				previous = null;
			}

			PopUpsQueue.Insert(0, popUp);
			Debug.Log("[PopUpManager] Show " + popUp.name);
			popUp.Show();

			if (popUp.Window != null)
			{
				popUp.Window.Init(true);
			}

			if (previous != null)
			{
				RaisePopUpDismissed(previous);
			}

			RaisePopUpShowed(popUp);

			return popUp;
		}

		/// <summary>
		/// The pop-up in front of the queue (the one shown last and not yet dismissed), or null
		/// when no pop-up is up.
		/// </summary>
		public virtual UIManager GetPreviousPopUp()
		{
			return GetFirstPopUp();
		}

		/// <summary>
		/// Destroys the pop-ups created so far and empties the queue.
		/// </summary>
		public virtual void ClearCache()
		{
			foreach (UIWindowManager popUp in Cache.Values)
			{
				if (popUp != null)
				{
					Destroy(popUp.gameObject);
				}
			}

			Cache.Clear();
			PopUpsQueue.Clear();
		}

		/// <summary>
		/// Takes a dismissed pop-up out of the queue (all of them with clearQueue), tells the
		/// windows, and brings back the pop-up that was waiting under it.
		/// </summary>
		public virtual void DismissPopUp(UIWindowManager popUp, bool clearQueue)
		{
			if (!PopUpsQueue.Contains(popUp))
			{
				return;
			}

			List<UIWindowManager> dismissed = new List<UIWindowManager>();
			dismissed.Add(popUp);
			PopUpsQueue.Remove(popUp);

			if (clearQueue)
			{
				foreach (UIWindowManager other in PopUpsQueue)
				{
					if (other != null)
					{
						other.gameObject.SetActive(false);
						dismissed.Add(other);
					}
				}

				PopUpsQueue.Clear();
			}

			foreach (UIWindowManager other in dismissed)
			{
				RaisePopUpDismissed(other);
			}

			UIWindowManager next = GetFirstPopUp();

			if (next != null)
			{
				next.Show();
				RaisePopUpShowed(next);
			}
		}

		#endregion

		#region Protected Functions

		protected virtual UIWindowManager GetFirstPopUp()
		{
			PopUpsQueue.RemoveAll(popUp => popUp == null);

			return PopUpsQueue.Count > 0 ? PopUpsQueue[0] : null;
		}

		/// <summary>
		/// The cached pop-up for the id, or a new one made from its prefab, parented to this
		/// manager and given a UIWindowManager when the prefab root has none.
		/// </summary>
		protected virtual UIWindowManager GetPopUp(int popUpId)
		{
			UIWindowManager popUp;

			if (Cache.TryGetValue(popUpId, out popUp) && popUp != null)
			{
				if (PopUpsQueue.Contains(popUp))
				{
					return popUp;
				}

				// A dismissed pop-up comes back as a new one from its prefab, so that nothing its
				// last showing set on it (a tutorial in course, a countdown) is carried over.
				Destroy(popUp.gameObject);
			}

			GameObject prefab = LoadPopUpPrefab(popUpId);

			if (prefab == null)
			{
				return null;
			}

			GameObject instance = (GameObject)Instantiate(prefab, transform);
			popUp = instance.GetComponent<UIWindowManager>();

			if (popUp == null)
			{
				popUp = instance.AddComponent<UIWindowManager>();
			}

			popUp.PopUpType = popUpId;
			popUp.PopUpManager = this;
			Cache[popUpId] = popUp;

			return popUp;
		}

		/// <summary>
		/// The prefab of a pop-up id, from PopUpsPath. Games with their own names for the pop-up
		/// prefabs override this.
		/// </summary>
		protected virtual GameObject LoadPopUpPrefab(int popUpId)
		{
			return Resources.Load<GameObject>(PopUpsPath + popUpId);
		}

		protected virtual void RaisePopUpShowed(UIWindowManager popUp)
		{
			foreach (UIWindowController windowController in FindObjectsOfType<UIWindowController>())
			{
				windowController.HandleOnPopUpShowed(popUp);
			}
		}

		protected virtual void RaisePopUpDismissed(UIWindowManager popUp)
		{
			if (OnPopUpDismissed != null)
			{
				OnPopUpDismissed(popUp);
			}

			foreach (UIWindowController windowController in FindObjectsOfType<UIWindowController>())
			{
				windowController.HandleOnPopUpDismissed(popUp);
			}
		}

		#endregion
	}
}
