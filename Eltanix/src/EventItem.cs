/*
 * Holds one timed event built from a deserialized JSON object, along with its level tweaks keyed
 * by level id and its ordered checkpoints with rewards. The dictionary constructor reads each TAG_
 * key and converts the strings it finds to an enum, dates and ints. It passes the levels and
 * checkpoints arrays to LoadLevels, LoadCheckpoints and LoadRewards. The time checks compare
 * DateTime.Now with the ComingSoonTime, InitTime and EndTime window. A per-event play count stored
 * in PlayerPrefs under the event Id limits replays through IsPlayable, and EndCurrentEvent raises
 * that count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Eltanix;

namespace Eltanix{
	/// <summary>
	/// EventItem handles the data of each event item.
	/// </summary>
	public class EventItem
	{
		#region Constants
		/// <summary>
		/// Formatted with the event Id, so Id "summer" gives the key "played_event_summer" and each
		/// event counts its plays separately.
		/// </summary>
		public const string PREF_EVENT_TIMES_PLAYED = "played_event_{0}";
		public const string PREF_EVENT_CHECKPOINT_ACHIEVE = "checkpoint_event";
		/// <summary>
		/// Keys read from the event's JSON object; TAG_ID is also used for level and checkpoint
		/// objects.
		/// </summary>
		public const string TAG_ID = "id";
		public const string TAG_APP_VERSION = "app_version";
		public const string TAG_NAME = "name";
		public const string TAG_EVENTTYPE = "type";
		public const string TAG_DESC = "desc";
		public const string TAG_COMPLETEDTEXT = "completedText";
		public const string TAG_COLLECTTEXT = "collectText";
		public const string TAG_REWARDTEXT = "rewardText";
		public const string TAG_COMINGSOONTIME = "comingSoonTime";
		public const string TAG_INITTIME = "initTime";
		public const string TAG_ENDTIME = "endTime";
		public const string TAG_REPLAYABLE = "replayable";
		public const string TAG_LEVELS = "levels";
		public const string TAG_CHECKPOINTS = "checkpoints";
		public const string TAG_LEVEL_WIN_CONDITIONS = "win_conds";
		public const string TAG_LEVEL_LOSE_CONDITIONS = "lose_conds";
		public const string TAG_LEVEL_MAX_SCORE = "max_score";
		public const string TAG_LEVEL_SCORES = "scores";
		public const string TAG_LEVEL_WC_INDEX = "index";
		public const string TAG_LEVEL_WC_COUNT = "count";
		public const string TAG_LEVEL_STAR_1 = "star_1";
		public const string TAG_LEVEL_STAR_2 = "star_2";
		public const string TAG_LEVEL_STAR_3 = "star_3";
		public const string TAG_LEVEL_REWARD = "reward";
		public const string TAG_MUSIC_INGAME = "music_ingame_path";
		#endregion

		#region Variables

		public string Id;
		public string AppVersion;
		public string Name;
		public EventType EventType;
		public string Description;
		public string CompletedText;
		public string RewardText;
		public string CollectText;

		public DateTime ComingSoonTime;
		public DateTime InitTime;
		public DateTime EndTime;

		/// <summary>
		/// Upper bound for the stored play count, compared inclusively by IsPlayable and
		/// EventsManager.HasActiveEvent.
		/// </summary>
		public int Replayable;
		public Dictionary<string, EventTweakLevelData> Levels;
		public List<EventCheckpoint> Checkpoints;

		public string MusicInGame;

		#endregion
		#region Constructors
		/// <summary>
		/// All three times equal today at midnight, so IsActive and IsComingSoon are both false for
		/// a default event.
		/// </summary>
		public EventItem()
		{
			Id = "event";
			AppVersion = "1.0.0";
			Name = "nameEvent";
			Description = "descriptionEvent";
			EventType = EventType.Weekend;
			CompletedText = "completedTextEvent";
			RewardText = "rewardTextEvent";
			CollectText = "collectTextEvent";

			ComingSoonTime = DateTime.Today;
			InitTime = DateTime.Today;
			EndTime = DateTime.Today;

			Replayable = 1;

			Levels = new Dictionary<string, EventTweakLevelData>();
			Checkpoints = new List<EventCheckpoint>();

			MusicInGame = string.Empty;
		}

		/// <summary>
		/// This constructor does not chain to the parameterless one. A null dictionary, or any key
		/// missing from it, leaves that field at its type default: null strings, null Levels and
		/// Checkpoints, DateTime.MinValue and Replayable 0.
		/// </summary>
		public EventItem(Dictionary<string, System.Object> eventItem)
		{
			if(eventItem != null)
			{
				System.Object tempID;
				System.Object tempAppVersion;
				System.Object tempName;
				System.Object tempDescription;
				System.Object tempCompletedText;
				System.Object tempEventType;
				System.Object tempRewardText;
				System.Object tempComingSoonTime;
				System.Object tempCollectText;

				System.Object tempInitTime;
				System.Object tempEndTime;

				System.Object tempReplayable;
				System.Object tempLevels;
				System.Object tempCheckpoints;

				System.Object tempMusicInGame;

				// TryGetValue leaves the temp null for a missing key, and the checks below treat
				// that the same as an explicit JSON null.
				eventItem.TryGetValue(TAG_ID, out tempID);
				eventItem.TryGetValue(TAG_APP_VERSION, out tempAppVersion);
				eventItem.TryGetValue(TAG_NAME, out tempName);
				eventItem.TryGetValue(TAG_DESC, out tempDescription);
				eventItem.TryGetValue(TAG_COMPLETEDTEXT, out tempCompletedText);
				eventItem.TryGetValue(TAG_EVENTTYPE, out tempEventType);
				eventItem.TryGetValue(TAG_REWARDTEXT, out tempRewardText);
				eventItem.TryGetValue(TAG_COMINGSOONTIME, out tempComingSoonTime);
				eventItem.TryGetValue(TAG_COLLECTTEXT, out tempCollectText);

				eventItem.TryGetValue(TAG_INITTIME, out tempInitTime);
				eventItem.TryGetValue(TAG_ENDTIME, out tempEndTime);

				eventItem.TryGetValue(TAG_REPLAYABLE, out tempReplayable);
				eventItem.TryGetValue(TAG_LEVELS, out tempLevels);
				eventItem.TryGetValue(TAG_CHECKPOINTS, out tempCheckpoints);

				eventItem.TryGetValue(TAG_MUSIC_INGAME, out tempMusicInGame);

				if (tempID != null)
					Id = (string)tempID;

				if (tempAppVersion != null)
					AppVersion = (string)tempAppVersion;

				if (tempName != null)
					Name = (string)tempName;

				if (tempDescription != null)
					Description = (string)tempDescription;

				if (tempCompletedText != null)
					CompletedText = (string)tempCompletedText;

				// Enum.Parse here is case-sensitive and throws ArgumentException for a name that
				// is not an EventType member.
				if (tempEventType != null)
					EventType = (EventType)Enum.Parse(typeof(EventType), (string)tempEventType);

				if (tempRewardText != null)
					RewardText = (string)tempRewardText;

				if (tempCollectText != null)
					CollectText = (string)tempCollectText;

				// DateTime.Parse uses the current culture and throws FormatException on an
				// unparsable string. The result is compared with local DateTime.Now in IsActive
				// and IsComingSoon.
				if (tempInitTime != null)
					InitTime = DateTime.Parse((string)tempInitTime);

				if (tempComingSoonTime != null)
					ComingSoonTime = DateTime.Parse((string)tempComingSoonTime);

				if (tempEndTime != null)
					EndTime = DateTime.Parse((string)tempEndTime);

				// Convert.ToInt32 accepts the numeric types a JSON parser yields, such as long or
				// double; for example, 2.0 becomes 2.
				if (tempReplayable != null)
					Replayable = Convert.ToInt32(tempReplayable);

				// These casts throw InvalidCastException when the JSON value is not an array.
				if (tempLevels != null)
					Levels = LoadLevels((List<System.Object>) tempLevels);

				if (tempCheckpoints != null)
					Checkpoints = LoadCheckpoints((List<System.Object>) tempCheckpoints);

				if (tempMusicInGame != null)
					MusicInGame = (string)tempMusicInGame;
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Builds the level map keyed by each level object's id passed through ToString, so a
		/// numeric id 5 becomes "5" and matches EventsManager's levelId.ToString() lookups. Only Id
		/// is read from each level object. Entries with a missing or empty id are skipped, and a
		/// repeated id makes Dictionary.Add throw.
		/// </summary>
		protected Dictionary<string, EventTweakLevelData> LoadLevels(List<System.Object> levelsNode)
		{
			Dictionary<string, EventTweakLevelData> levels = new Dictionary<string, EventTweakLevelData>();

			if (levelsNode != null && levelsNode.Count > 0)
			{
				foreach (object level in levelsNode)
				{
					Dictionary<string, System.Object> levelItem = (Dictionary<string, System.Object>)level;
					EventTweakLevelData eventLevel = new EventTweakLevelData();

					System.Object tempLevelID;
					levelItem.TryGetValue(TAG_ID, out tempLevelID);

					if (tempLevelID != null)
					{
						eventLevel.Id = tempLevelID.ToString();
					}

					if (!string.IsNullOrEmpty(eventLevel.Id))
					{
						levels.Add(eventLevel.Id, eventLevel);
					}
				}
			}

			return levels;
		}

		/// <summary>
		/// Keeps checkpoints in array order, which EventsManager.IsLastLevelOfCurrentEvent relies
		/// on to find the final one. The indexers throw KeyNotFoundException when a checkpoint
		/// lacks "id" or "reward", and the id must already be a JSON string.
		/// </summary>
		public List<EventCheckpoint> LoadCheckpoints(List<System.Object> checkpoints)
		{
			List<EventCheckpoint> checkpointsList = new List<EventCheckpoint>();

			if (checkpoints != null && checkpoints.Count > 0)
			{
				foreach (object cp in checkpoints)
				{
					Dictionary<string, System.Object> checkpointItem = (Dictionary<string, System.Object>)cp;
					EventCheckpoint checkpoint = new EventCheckpoint();

					checkpoint.LevelID = (string)checkpointItem[TAG_ID];
					checkpoint.Rewards = LoadRewards((List<System.Object>)checkpointItem[TAG_LEVEL_REWARD]);

					checkpointsList.Add(checkpoint);
				}
			}

			return checkpointsList;
		}
		/// <summary>
		/// Each reward object is read as one key/value pair: the key becomes ID and the value
		/// becomes Quantity. When an object holds several pairs, each pass overwrites the last, so
		/// only the final enumerated pair remains. An empty object adds an EventReward left as its
		/// constructor made it.
		/// </summary>
		public List<EventReward> LoadRewards(List<System.Object> rewards)
		{
			List<EventReward> rewardsList = new List<EventReward>();

			if(rewards != null && rewards.Count > 0)
			{
				foreach(object re in rewards)
				{
					EventReward eventReward = new EventReward();
					Dictionary<string, System.Object> rewardItem = (Dictionary<string, System.Object>)re;
					foreach(KeyValuePair<string, System.Object> entry in rewardItem)
					{
						eventReward.ID = entry.Key;
						eventReward.Quantity = Convert.ToInt32(entry.Value);
					}

					rewardsList.Add(eventReward);
				}
			}

			return rewardsList;
		}

		/// <summary>
		/// True when the event's required AppVersion is not newer than the running game's version;
		/// for example, event "1.0.0" against game "1.2.0" is valid. System.Version throws on
		/// strings such as "1" or "abc", so both versions need at least major.minor.
		/// </summary>
		public bool IsAppVersionValid()
		{
			Version appVersion = new Version(Ben10GameManager.Instance.GetCurrentVersion());
			Version clientVersion = new Version(AppVersion);

			if(clientVersion.CompareTo(appVersion) <= 0)
			{
				return true;
			}

			return false;
		}

		public bool IsActive()
		{
			DateTime currentTime = DateTime.Now;

			// Both bounds are exclusive, so at exactly InitTime or EndTime the event is not
			// active.
			if(currentTime > InitTime && currentTime < EndTime)
			{
				return true;
			}

			return false;
		}
		public bool IsComingSoon()
		{
			DateTime currentTime = DateTime.Now;

			// The window runs from ComingSoonTime up to InitTime, so one event is never coming
			// soon and active at the same moment.
			if(currentTime > ComingSoonTime && currentTime < InitTime)
			{
				return true;
			}
			
			return false;
		}

		public bool IsPlayable()
		{
			// The comparison is inclusive. With Replayable 1, play counts 0 and 1 both pass, and
			// the event stops being playable once EndCurrentEvent raises the count to 2.
			if(IsActive() && GetTimesPlayed() <= Replayable)
			{
				return true;
			}
			return false;
		}

		public int GetTimesPlayed()
		{
			return PlayerPrefs.GetInt(string.Format(PREF_EVENT_TIMES_PLAYED, Id), 0);
		}

		/// <summary>
		/// Called from EventsManager.CompleteEvent; it reads and then writes the count, so each
		/// call adds one play.
		/// </summary>
		public void EndCurrentEvent()
		{
			int timesPlayed = GetTimesPlayed();
			PlayerPrefs.SetInt(string.Format(PREF_EVENT_TIMES_PLAYED, Id), timesPlayed + 1);
		}

		#endregion
	}
}
