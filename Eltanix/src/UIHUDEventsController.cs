/*
 * Shows or hides the event banner according to the events manager's state. It re-evaluates on
 * Start and again each time the static events-loaded event fires. An active event shows the
 * end-event object, a coming-soon event shows the coming-soon object, and with neither the banner
 * is hidden.
 */
using UnityEngine;

namespace Eltanix
{
	public class UIHUDEventsController : MonoBehaviour 
	{
		public GameObject ParentEvent;

		public GameObject ComingSoonEventGO;
		public GameObject EndEventGO;

		void Start()
		{
			// Subscribing before the first Init means a later reload of events refreshes the
			// banner; OnDestroy removes the handler from the static event.
			EventsManager.OnEventsLoaded += EventsManager_OnEventsLoaded;
			Init();
		}

		void OnDestroy()
		{
			EventsManager.OnEventsLoaded -= EventsManager_OnEventsLoaded;
		}

		void EventsManager_OnEventsLoaded ()
		{
			Init();
		}

		public void Hide()
		{
			if(ParentEvent != null)
			{
				ParentEvent.SetActive(false);
			}
		}

		protected void Init()
		{
			// With events disabled in config nothing is toggled, so the objects keep their scene
			// state.
			if(!Ben10ConfigManager.Instance.AppConfig.EventsEnabled)
			{
				return;
			}

			if(!Singleton<EventsManager>.Instance.HasActiveEvent() && 
				!Singleton<EventsManager>.Instance.HasComingSoonEvent() && 
				ParentEvent != null)
			{
				ParentEvent.SetActive(false);
			}

			// An active event takes priority over a coming-soon one when both are reported.
			if(Singleton<EventsManager>.Instance.HasActiveEvent())
			{
				if(ParentEvent != null)
				{
					ParentEvent.SetActive(true);
				}

				if(ComingSoonEventGO != null)
				{
					ComingSoonEventGO.SetActive(false);
				}

				if(EndEventGO != null)
				{
					EndEventGO.SetActive(true);
				}
			}
			else if(Singleton<EventsManager>.Instance.HasComingSoonEvent())
			{
				if(ParentEvent != null)
				{
					ParentEvent.SetActive(true);
				}

				if(ComingSoonEventGO != null)
				{
					ComingSoonEventGO.SetActive(true);
				}

				if(EndEventGO != null)
				{
					EndEventGO.SetActive(false);
				}
			}
		}
	}
}
