/*
 * Singleton that loads the events JSON on Awake when the app config enables events. It prefers a
 * fresh download and falls back to a copy cached under Application.persistentDataPath. ParseJson
 * runs as a coroutine: it reads the cache, waits up to five seconds for the remote file, then
 * saves and parses it or parses the cache instead. Each exit path ends in NotifyEventsLoaded,
 * which picks CurrentEvent before raising OnEventsLoaded. Progress (completed ids, last completed
 * level, play counts) lives in PlayerPrefs, and Init must run first because it sets the static
 * CurrentFilePath that GetPath needs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

using MiniJSON;
using Eltanix;

namespace Eltanix{
	public class EventsManager : Singleton< EventsManager > {
		#region Constants
		public const string PREF_EVENTS_COMPLETED = "events_completed";
		public const string PREF_USER_LASTLEVEL_COMPLETED = "events_last_level_completed";
		protected const string EVENTS_FILE_NAME = "events";
		protected const string EVENTS_FILE_ALT_NAME = "events_alt";
		protected const string EVENTS_FILE_EXTENSION = ".json";
		protected const string EVENTS_BASE_URL = "https://cdn.example/games/runner/prod/";
		/// <summary>
		/// Computed once when the class is first used. It takes the first line of the Resources
		/// text asset Files/ConfigFile that starts with "Default ", trims its second
		/// space-separated token (dropping a trailing carriage return) and appends "events.json".
		/// If no such line exists, Array.Find returns null and the type initializer throws.
		/// </summary>
		protected static readonly string EVENTS_URL = Array.Find(Resources.Load<TextAsset>("Files/ConfigFile").text.Split('\n'), line => line.StartsWith("Default ")).Split(' ')[1].Trim() + EVENTS_FILE_NAME + EVENTS_FILE_EXTENSION;
		protected const string EVENTS_ALT_URL = "https://cdn.example/games/runner/prod/events_alt.json";
		#endregion

		#region Variables
		/// <summary>
		/// Directory prefix ending in "/", set only by Init when events are enabled and shared by
		/// the static file helpers.
		/// </summary>
		static string CurrentFilePath;

		/// <summary>
		/// Raised at the end of each load attempt, including failed ones, so handlers must cope
		/// with Events being null or empty.
		/// </summary>
		public static event Action OnEventsLoaded;

		protected bool isInitialized;
		public EventList Events;
		public EventItem CurrentEvent;
		
		public bool AlertUser;
		public bool IsEnabled;
		/// <summary>
		/// Stays -1 until ResetUserProgressForCurrentEvent stores the index from GetNextLevel.
		/// </summary>
		public int LastLevelEventLostUser = -1;
		#endregion
		#region MonoBehaviour methods
		protected override void Awake()
		{
			base.Awake();
			
			Init();
		}
		#endregion

		#region Public methods

		/// <summary>
		/// isInitialized is set before the config check, so when events are disabled, later calls
		/// do nothing unless forceInit is true.
		/// </summary>
		public void Init(bool forceInit = false)
		{
			if (!isInitialized || forceInit)
			{
				isInitialized = true;
				if (Ben10ConfigManager.Instance.AppConfig != null && Ben10ConfigManager.Instance.AppConfig.EventsEnabled)
				{
					CurrentFilePath = Application.persistentDataPath + "/";
					LoadEvents();
				}
			}
		}

		public void LoadEvents()
		{
			StartCoroutine(ParseJson(EVENTS_URL));
		}

		/// <summary>
		/// The cache is read before the request starts so it is ready as a fallback. A missing file
		/// gives null from ReadFileFromDisk, and a deserialize exception or a non-object top level
		/// leaves savedObject null.
		/// </summary>
		public IEnumerator ParseJson(string jsonUrl)
		{
			string fileSaved = ReadFileFromDisk(EVENTS_FILE_NAME);
			Dictionary<string, System.Object> savedObject = null;

			try
			{
				savedObject = MiniJSON.Json.Deserialize(fileSaved) as Dictionary<string, System.Object>;
			}
			catch (Exception e)
			{
				SerializingException(e);
				savedObject = null;

			}
			
			WWW www = new WWW(jsonUrl);
			float elapsedTime = 0.0f;
			// The timeout adds up Time.deltaTime, so it counts scaled game time rather than wall
			// time.
			while (!www.isDone)
			{
				elapsedTime += Time.deltaTime;
				if (elapsedTime >= 5f)
					break;
				
				yield return null;
			}

			// On a timeout or error, the cache is used whenever the file existed, even if it
			// failed to parse; in that case ParseObject(null) produces an empty EventList.
			if (!www.isDone || !string.IsNullOrEmpty(www.error))
			{
				if (fileSaved != null)
				{
					ParseObject(savedObject);
					NotifyEventsLoaded();
					yield break;
				}
				else
				{
					Debug.LogError(string.Format("[EVENTS MANAGER] Fail Whale!\n{0}", www.error));
					NotifyEventsLoaded();
					yield break;
				}
			}
			
			string response = www.text;
			
			Debug.Log(elapsedTime + " : " + response);
			Dictionary<string, System.Object> responseObject = null;
			
			try
			{
				responseObject = MiniJSON.Json.Deserialize(response) as Dictionary<string, System.Object>;
			}
			catch (Exception e)
			{
				SerializingException(e);
				responseObject = null;
				
				ParseObject(responseObject);
				NotifyEventsLoaded();
			}
			
			// A response whose top level is not an object also becomes null through the as cast
			// and falls through to the cached copy.
			if (responseObject != null)
			{
				Debug.Log("[EventsManager] New events file. Saving to disk");
				// The cache is written by a second, synchronous download of the same URL, made
				// before the new list is parsed.
				SaveFileToDisk(jsonUrl, EVENTS_FILE_NAME);
				ParseObject(responseObject);
				
				NotifyEventsLoaded();
			}
			else
			{
				if (savedObject != null)
				{
					Debug.Log("[EventsManager] No events file. Reading from disk");
					ParseObject(savedObject);
					NotifyEventsLoaded();
				}
				else
				{
					NotifyEventsLoaded();
				}
			}
		}
		public void ParseObject(Dictionary<string, System.Object> objectToParse)
		{
			// Replaces the whole list; CurrentEvent still points to its previous EventItem until
			// NotifyEventsLoaded calls GetCurrentEvent.
			Events = new EventList(objectToParse);
		}
		
		public void SerializingException(Exception e)
		{
			Debug.LogError(string.Format("[EVENTS MANAGER] Exception parsing events json: " + e, new object[0]));
		}

		/// <summary>
		/// Download errors are logged and swallowed, so a failed save does not stop the load.
		/// </summary>
		public static void SaveFileToDisk(string url, string fileName)
		{
			string path = GetPath(fileName, EVENTS_FILE_EXTENSION);

			System.Net.WebClient webClient = new System.Net.WebClient();
			try
			{
				webClient.DownloadFile(url, path);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}
		
		/// <summary>
		/// Returns null when the file cannot be read, which ParseJson treats as having no cache.
		/// </summary>
		public static string ReadFileFromDisk(string fileName)
		{
			string path = GetPath(fileName, EVENTS_FILE_EXTENSION);
			
			try
			{
				return System.IO.File.ReadAllText(path);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return null;
			}
		}

		protected void NotifyEventsLoaded()
		{
			// CurrentEvent is chosen first so OnEventsLoaded handlers see a choice made from the
			// newly loaded list.
			GetCurrentEvent();

			if (OnEventsLoaded != null)
			{
				OnEventsLoaded();
			}
		}

		/// <summary>
		/// Creates the directory on first use. Before Init has run with events enabled,
		/// CurrentFilePath is null and DirectoryInfo throws ArgumentNullException.
		/// </summary>
		public static string GetPath(string fileName, string extension = "")
		{
			string path = CurrentFilePath + fileName + extension;
			
			DirectoryInfo directoryInf = new DirectoryInfo(CurrentFilePath);
			if (!directoryInf.Exists)
			{
				directoryInf.Create();
			}
			
			return path;
		}
		
		/// <summary>
		/// The loop does not stop at the first match, so when several events are active or coming
		/// soon, the last one in list order wins. If none matches, CurrentEvent keeps its earlier
		/// value.
		/// </summary>
		public EventItem GetCurrentEvent()
		{
			if (Events != null && Events.Events != null && Events.Events.Count > 0)
			{
				foreach (EventItem eventItem in Events.Events)
				{
					if (eventItem.IsActive() || eventItem.IsComingSoon())
					{
						CurrentEvent = eventItem;
					}
				}
			}
			
			return CurrentEvent;
		}
		/// <summary>
		/// Returns the first event whose Id equals eventId, or null when none does or no list is
		/// loaded.
		/// </summary>
		public EventItem GetEvent(string eventId)
		{
			EventItem resultEvent = null;
			
			if (Events != null && Events.Events != null && Events.Events.Count > 0)
			{
				foreach (EventItem eventItem in Events.Events)
				{
					if (eventItem.Id == eventId)
					{
						resultEvent = eventItem;
						break;
					}
				}
			}
			
			return resultEvent;
		}
		
		/// <summary>
		/// CurrentEvent must be set. Level 12 matches a checkpoint whose LevelID is "12".
		/// </summary>
		public bool HasCheckpoint(int levelId)
		{
			foreach(EventCheckpoint checkPoint in CurrentEvent.Checkpoints)
			{
				if(checkPoint.LevelID == levelId.ToString())
				{
					return true;
				}
			}
			return false;
		}

		public bool HasComingSoonEvent()
		{
			if(CurrentEvent != null && CurrentEvent.IsComingSoon())
			{
				return true;
			}
			return false;
		}

		public bool HasActiveEvent()
		{
			// Uses the same inclusive play-count rule as EventItem.IsPlayable.
			if(CurrentEvent != null && CurrentEvent.IsActive() && CurrentEvent.Replayable >= CurrentEvent.GetTimesPlayed())
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Level ids are stored as strings, so level 5 is looked up as "5".
		/// </summary>
		public EventTweakLevelData GetTweakForLevel(int levelId)
		{
			if(CurrentEvent != null && CurrentEvent.Levels.ContainsKey(levelId.ToString()))
			{
				return CurrentEvent.Levels[levelId.ToString()];
			}
			return null;
		}

		public List<EventReward> GetRewardsForCheckPoint(string checkPointId)
		{
			foreach(EventCheckpoint checkPoint in CurrentEvent.Checkpoints)
			{
				if(checkPoint.LevelID == checkPointId)
				{
					return checkPoint.Rewards;
				}
			}

			return null;
		}

		/// <summary>
		/// Concatenates the rewards of every current checkpoint in checkpoint order; CurrentEvent
		/// must not be null.
		/// </summary>
		public List<EventReward> GetRewardsFoCheckpoints()
		{
			List<EventReward> results = new List<EventReward>();
			foreach(EventCheckpoint checkPoint in CurrentEvent.Checkpoints)
			{
				results.AddRange(checkPoint.Rewards);
			}
			return results;
		}

		/// <summary>
		/// With the default empty id, no event matches unless one has an empty Id, so this falls
		/// back to the current event. It returns null only when neither exists.
		/// </summary>
		public List<EventCheckpoint> GetCheckpointsForEvent(string eventId = "")
		{
			EventItem eventRequested = GetEvent(eventId);
			if (eventRequested == null)
				eventRequested = GetCurrentEvent();

			if (eventRequested != null)
				return eventRequested.Checkpoints;

			return null;
		}

		public void ResetUserProgressForCurrentEvent()
		{
			string levelName = GetNextLevel(out LastLevelEventLostUser);
			int lastLevelCleared = PlayerPrefs.GetInt(PREF_USER_LASTLEVEL_COMPLETED, -1);
		}

		/// <summary>
		/// checkpointId must name a checkpoint of CurrentEvent, because the returned list is
		/// iterated without a null check. Claiming the final checkpoint also completes the event.
		/// </summary>
		public void ClaimRewardCheckpoint(string checkpointId)
		{
			List<EventReward> rewards = GetRewardsForCheckPoint(checkpointId);

			foreach (EventReward reward in rewards)
			{
				reward.Claim();
			}

			if (IsLastLevelOfCurrentEvent(checkpointId))
			{
				CompleteEvent();
			}
		}

		public bool IsLastLevelOfCurrentEvent(string checkpointId)
		{
			bool isLast = false;
			if (CurrentEvent != null)
			{
				// Last here means last in JSON array order; an event with no checkpoints makes
				// this index throw ArgumentOutOfRangeException.
				EventCheckpoint lastCheckpoint = CurrentEvent.Checkpoints[CurrentEvent.Checkpoints.Count - 1];
				if (lastCheckpoint.LevelID == checkpointId)
				{
					return true;
				}
			}
			return isLast;
		}
		
		/// <summary>
		/// Appends the id to a comma-separated PlayerPrefs list, so "" becomes "a" and then "a,b",
		/// with no deduplication. It then resets the stored last completed level to -1 and adds one
		/// play to the event's count.
		/// </summary>
		public void CompleteEvent()
		{
			if( CurrentEvent != null )
			{
				string eventId = CurrentEvent.Id;
				string eventsCompleted = PlayerPrefs.GetString(PREF_EVENTS_COMPLETED, string.Empty);
				string separator = string.Empty;
				if(!string.IsNullOrEmpty(eventsCompleted))
				{
					separator = ",";
				}
				eventsCompleted = eventsCompleted + separator + eventId;

				PlayerPrefs.SetString(PREF_EVENTS_COMPLETED, eventsCompleted);
				PlayerPrefs.SetInt(PREF_USER_LASTLEVEL_COMPLETED, -1);
				CurrentEvent.EndCurrentEvent();
			}
		}

		/// <summary>
		/// Walks the current event's level keys in dictionary enumeration order. With keys "3",
		/// "7", "9" and last completed level 7, the match at index 1 gives index 2 and level "9". A
		/// stored -1 or an id not among the keys gives index 0 and the first key. Completing "9"
		/// gives index 3, which is out of range, so the first key is returned with levelIndex 3.
		/// Empty Levels makes allLevels[0] throw.
		/// </summary>
		public string GetNextLevel(out int levelIndex)
		{
			string nextLevel = string.Empty;
			levelIndex = -1;
			if(CurrentEvent != null)
			{
				int currentLevel = GetLastCompletedLevelForCurrentEvent();
				int nextLevelIndex = 0;
				List<string> allLevels = System.Linq.Enumerable.ToList(CurrentEvent.Levels.Keys);
				nextLevel = allLevels[0];
				for (int i=0; i<allLevels.Count; i++)
				{
					if (allLevels[i] == currentLevel.ToString())
					{
						nextLevelIndex = i + 1;
						break;
					}
				}
				    
				if(nextLevelIndex != -1 && nextLevelIndex < allLevels.Count)
				{
					nextLevel = allLevels[nextLevelIndex];
				}
			    levelIndex  = nextLevelIndex;
			}
			return nextLevel;
		}
		
		/// <summary>
		/// -1 means no level is stored; CompleteEvent writes -1 back.
		/// </summary>
		public int GetLastCompletedLevelForCurrentEvent()
		{
			return PlayerPrefs.GetInt(PREF_USER_LASTLEVEL_COMPLETED, -1);
		}
		#endregion
	}
}
