using System;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Counts a run's score and coins. Coins and enemy scores are multiplied by the coin and score
	/// multipliers; every change is announced with the new total.
	/// </summary>
	public class ScoreManager : MonoBehaviour
	{
		#region Events
		public static event Action<float> OnScoreUpdated;
		public static event Action<float> OnCoinsUpdated;
		public static event Action<Collectible> OnCollectibleCollected;
		#endregion

		#region Public vars
		public float ScoreMultiplier = 1f;
		public float CoinMultiplier = 1f;
		/// <summary>
		/// Score given for each coin collected, before the score multiplier.
		/// </summary>
		public float ScorePerCoin = 10f;

		public bool IsInitialized { get; protected set; }
		public float Score { get; protected set; }
		public float Coins { get; protected set; }
		#endregion

		#region Unity methods
		protected virtual void OnEnable()
		{
			DestructibleObject.OnAvoided += HandleOnEnemyAvoided;
			DestructibleObject.OnDied += HandleOnEnemyDied;
		}

		protected virtual void OnDisable()
		{
			DestructibleObject.OnAvoided -= HandleOnEnemyAvoided;
			DestructibleObject.OnDied -= HandleOnEnemyDied;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Starts a new count (score and coins at 0) the first time, or again when forceLoad is set.
		/// </summary>
		public virtual void Init(bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad)
			{
				Score = 0;
				Coins = 0;
				IsInitialized = true;
			}
		}

		public virtual float GetRealScoreMultiplier()
		{
			return ScoreMultiplier;
		}

		public virtual float GetRealCoinMultiplier()
		{
			return CoinMultiplier;
		}

		/// <summary>
		/// The score as the HUD shows it: a whole number.
		/// </summary>
		public virtual string GetUIScore()
		{
			return Mathf.FloorToInt(Score).ToString();
		}

		/// <summary>
		/// Adds score × factor × the score multiplier, e.g. 500 × 1 × 1.5 adds 750.
		/// </summary>
		public virtual void AddScore(float score, float factor)
		{
			Score += score * factor * GetRealScoreMultiplier();
			if (OnScoreUpdated != null)
			{
				OnScoreUpdated(Score);
			}
		}

		/// <summary>
		/// Adds coins × amount × the coin multiplier to the run's coins, and their score.
		/// </summary>
		public virtual void CollectCoins(float coins, int amount)
		{
			float collected = coins * amount * GetRealCoinMultiplier();
			UpdateCoins(Coins + collected);
			AddScore(collected * ScorePerCoin, 1);
		}

		/// <summary>
		/// Sets the run's coin total.
		/// </summary>
		public virtual void UpdateCoins(float newCoins)
		{
			Coins = newCoins;
			if (OnCoinsUpdated != null)
			{
				OnCoinsUpdated(Coins);
			}
		}

		/// <summary>
		/// Counts a collected object and announces it.
		/// </summary>
		public void CollectObject(Collectible collectible)
		{
			if (collectible != null)
			{
				AddCollectedObject(collectible);
				if (OnCollectibleCollected != null)
				{
					OnCollectibleCollected(collectible);
				}
			}
		}

		/// <summary>
		/// A coin adds its Amount in coins; subclasses count other kinds.
		/// </summary>
		public virtual void AddCollectedObject(Collectible collectible)
		{
			if (collectible is Coin)
			{
				CollectCoins(1, collectible.Amount);
			}
		}
		#endregion

		#region Protected methods
		protected virtual void HandleOnEnemyAvoided(DestructibleObject obj)
		{
			if (obj != null)
			{
				AddScore(obj.ScorePerAvoided, 1);
			}
		}

		protected virtual void HandleOnEnemyDied(DestructibleObject obj)
		{
			if (obj != null)
			{
				AddScore(obj.ScorePerDefeated, 1);
			}
		}
		#endregion
	}
}
