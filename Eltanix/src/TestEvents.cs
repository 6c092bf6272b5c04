/*
 * Subscribes to EventsManager.OnEventsLoaded on Start and calls HasActiveEvent each time it fires,
 * ignoring the result.
 */
using UnityEngine;
using Eltanix;

namespace Eltanix
{
	public class TestEvents : MonoBehaviour {

		// Use this for initialization
		void Start () {
			EventsManager.OnEventsLoaded += EventsManager_OnEventsLoaded;
		}

		void EventsManager_OnEventsLoaded ()
		{
			EventsManager.Instance.HasActiveEvent();
		}
	}
}
