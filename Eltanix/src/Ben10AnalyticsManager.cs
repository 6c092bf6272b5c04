// Stand-in for the analytics service: records each tracked event and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Tracks the game's screens: every tracked event is kept, in order, and written to the log.
	/// </summary>
	public class Ben10AnalyticsManager : Singleton<Ben10AnalyticsManager>
	{
		public const string EVENT_GAME_LAUNCH = "game_launch";
		public const string EVENT_GAME_MENU = "game_menu";
		public const string EVENT_GAME_PLAY = "game_play";

		public List<string> TrackedEvents = new List<string>();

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
			Track(EVENT_GAME_LAUNCH);
		}

		public virtual void TrackGameMenu()
		{
			Track(EVENT_GAME_MENU);
		}

		public virtual void TrackGamePlay()
		{
			Track(EVENT_GAME_PLAY);
		}

		protected virtual void Track(string eventName)
		{
			TrackedEvents.Add(eventName);
			Debug.Log("[Ben10AnalyticsManager] Track " + eventName);
		}
	}
}
