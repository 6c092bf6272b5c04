/*
 * Credits each rise in the score manager's score to whichever character is current when the rise
 * arrives, and keeps a running total per character id. OnEnable subscribes the score-updated
 * handler and OnDisable removes it. Init takes the current score as the baseline and starts an
 * empty table. Each update credits the positive delta plus a bonus fraction, and the query methods
 * read totals from that table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Eltanix
{
	/// <summary>
	/// Tracks experience per character from score increases, while the singleton is enabled.
	/// </summary>
	public class ExperienceManager : Singleton<ExperienceManager>
	{
		#region Variables
		/// <summary>
		/// Keyed by character id. It stays null until Init runs or the first credited update
		/// creates it.
		/// </summary>
		protected Dictionary<string, float> Scores;
		/// <summary>
		/// Starts at 0 until Init runs, so an update that arrives before Init credits the whole
		/// score as a delta.
		/// </summary>
		public float LastScore { get; protected set; }
		/// <summary>
		/// Defaults to 0, so no bonus is added until SetExperienceItemPrecentage is called.
		/// </summary>
		protected float ExperienceItemPercentage;
		#endregion

		#region Public Methods
		/// <summary>
		/// Calling this again discards every accumulated total and sets the baseline to the current
		/// score.
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			LastScore = Ben10GameManager.Instance.ScoreManager.Score;
			Scores = new Dictionary<string, float>();
		}

		protected virtual void OnEnable()
		{
			BindEvents();
		}

		protected virtual void OnDisable()
		{
			UnBindEvents();
		}

		public virtual float GetCharacterScore (string characterId)
		{
			float result = 0.0f;
			// A missing table and an unknown id both return 0 with a warning, so 0 does not show
			// whether the character was ever credited.
			if (!string.IsNullOrEmpty(characterId) && Scores != null && Scores.ContainsKey(characterId))
			{
				result = Scores[characterId];
			}
			else
			{
				Debug.LogWarning("[ExperienceManager] Invalid Scores or characterId: " + characterId);
			}
			return result;
		}

		public virtual Dictionary<string, float> GetCharactersScore(List<string> characterIds)
		{
			Dictionary<string, float> results = new Dictionary<string, float>();
			// Null or empty ids are skipped, and a repeated id leaves a single key.
			if (characterIds != null && characterIds.Count > 0)
			{
				foreach (string characterId in characterIds)
				{
					if (!string.IsNullOrEmpty(characterId))
					{
						results[characterId] = GetCharacterScore(characterId);
					}
				}
			}
			else
			{
				Debug.LogWarning("[ExperienceManager] Invalid Character Id list.");
			}
			return results;
		}
		#endregion

		#region protected Methods
		protected virtual void BindEvents()
		{
			ElvaLia.ScoreManager.OnScoreUpdated += ScoreManager_OnScoreUpdated;
		}

		protected virtual void UnBindEvents()
		{
			ElvaLia.ScoreManager.OnScoreUpdated -= ScoreManager_OnScoreUpdated;
		}

		protected virtual void ScoreManager_OnScoreUpdated (float newScore)
		{
			// Only the delta since the last update counts, e.g. 120 then 150 credits 30. A score
			// reset makes it negative.
			float difference = newScore - LastScore;
			string currentCharacterId = Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter.Id;
			// LastScore moves even when nothing is credited. After a reset from 150 to 0, a rise
			// to 20 credits 20.
			if (difference > 0.0f)
			{
				AddScoreToCharacter(currentCharacterId, difference);
			}
			LastScore = newScore;
		}

		protected virtual void AddScoreToCharacter(string characterId, float scoreToAdd)
		{
			if(Scores == null)
			{
				Scores = new Dictionary<string, float>();
			}

			float currentCharacterScore = 0.0f;
			if (Scores.ContainsKey(characterId))
			{
				currentCharacterScore = Scores[characterId];
			}
			
			// The credit is the delta plus the percentage bonus: 30 at 0.1 adds 30 + 3 = 33.
			float itemExperience = scoreToAdd + scoreToAdd * ExperienceItemPercentage;
			Scores[characterId] = currentCharacterScore + itemExperience;
		}

		/// <summary>
		/// Takes a fraction, not a percent: 0.1 means ten percent.
		/// </summary>
		public virtual void SetExperienceItemPrecentage (float percentage)
		{
			ExperienceItemPercentage = percentage;
		}
		#endregion
	}
}
