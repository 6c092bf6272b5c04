// Stand-in for the analytics service: records each tracked event and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Tracks the game's screens: every tracked event is kept, in order, with its parameters and
	/// written to the log.
	/// </summary>
	public class Ben10AnalyticsManager : Singleton<Ben10AnalyticsManager>
	{
		public const string EVENT_GAME_LAUNCH = "game_launch";
		public const string EVENT_GAME_MENU = "game_menu";
		public const string EVENT_GAME_PLAY = "game_play";

		/// <summary>
		/// A tracked event: its name and parameters.
		/// </summary>
		public class TrackedEvent
		{
			public string Name;
			public Dictionary<string, string> Parameters;
		}

		public List<TrackedEvent> TrackedEvents = new List<TrackedEvent>();

		public bool IsInitialized { get; protected set; }

		/// <summary>
		/// Starts a tracking session once.
		/// </summary>
		public virtual void Init()
		{
			if (!IsInitialized)
			{
				IsInitialized = true;
				Debug.Log("[Ben10AnalyticsManager] Session started, version " + Ben10GameManager.Instance.GetCurrentVersion());
			}
		}

		public virtual void TrackGameLaunch()
		{
			Track(EVENT_GAME_LAUNCH, null);
		}

		public virtual void TrackGameMenu()
		{
			Track(EVENT_GAME_MENU, null);
		}

		public virtual void TrackGamePlay()
		{
			Track(EVENT_GAME_PLAY, null);
		}

		protected virtual void Track(string eventName, Dictionary<string, string> parameters)
		{
			TrackedEvent trackedEvent = new TrackedEvent();
			trackedEvent.Name = eventName;
			trackedEvent.Parameters = parameters != null ? parameters : new Dictionary<string, string>();
			TrackedEvents.Add(trackedEvent);

			string log = "[Ben10AnalyticsManager] Track " + eventName;
			foreach (KeyValuePair<string, string> parameter in trackedEvent.Parameters)
			{
				log += " " + parameter.Key + "=" + parameter.Value;
			}
			Debug.Log(log);
		}
	}
}
