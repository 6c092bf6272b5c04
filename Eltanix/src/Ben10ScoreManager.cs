/*
 * Extends the run's scoring with lives earned from coins, an item-based coin multiplier, chest
 * tracking, and floating score numbers for avoided or destroyed enemies. Init resets the per-run
 * state. UpdateCoins grants lives through Ben10PlayerManager before passing the coin total to the
 * base. The enemy handlers spawn a score number colored by the current combo and then call the
 * base handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10ScoreManager : ScoreManager
    {
        public static event Action OnLifeRewarded;

        public bool IsLivesPerCoinsRewardEnabled = true;
        public int CoinsNeededToGainALife = 100;
        /// <summary>
        /// Added on top of the base multiplier in GetRealCoinMultiplier and set through
        /// SetItemCoinMultiplier.
        /// </summary>
        public float ItemCoinMultiplier;

        public Ben10ScoreNumber ScoreNumberPrefab;
        /// <summary>
        /// Indexed by combo index; the last color is reused for combos past the end of the list.
        /// </summary>
        public List<Color> ComboColors;

        /// <summary>
        /// Number of lives already granted from coins in this run.
        /// </summary>
        protected int LastRewardedCoinsCount;
        public List<string> ChestsCollected { get; protected set; }
        protected bool ThreeStarsChestAdded;

        /// <summary>
        /// Time of the last accepted avoided-enemy event, used for the 0.2 second throttle.
        /// </summary>
        private float lastTime;

        /// <summary>
        /// Resets the per-run fields after the base init, only on the first or a forced init.
        /// </summary>
        public override void Init(bool forceLoad = false)
        {
            if (!IsInitialized || forceLoad)
            {
                base.Init(forceLoad);

                ChestsCollected = new List<string>();
                ThreeStarsChestAdded = false;
                LastRewardedCoinsCount = 0;
                lastTime = 0;
            }
        }

        /// <summary>
        /// The two are summed: a base of 2 plus an item value of 0.5 gives 2.5.
        /// </summary>
        public override float GetRealCoinMultiplier()
        {
            return base.GetRealCoinMultiplier() + ItemCoinMultiplier;
        }


        /// <summary>
        /// After the base counts the pickup, records the Id of each collected chest that carries a
        /// GameChest component.
        /// </summary>
        public override void AddCollectedObject(Collectible collectedObject)
        {
            base.AddCollectedObject(collectedObject);

            if (collectedObject != null && collectedObject.CollectibleType == (int)Ben10CollectibleType.Chest)
            {
                GameChest gameChest = collectedObject.GetComponent<GameChest>();
                if (gameChest != null)
                {
                    string chestId = gameChest.Id;

                    ChestsCollected.Add(chestId);
                }
            }
        }


        /// <summary>
        /// newCoins is treated as the running total, and at most one life is granted per call. With
        /// one life already given, a total of 245 gives 245 - 120 = 125, which is at least 120, so
        /// a second life is granted and the counter becomes 2. A total that crosses several
        /// multiples at once earns one life per call until it catches up.
        /// </summary>
        public override void UpdateCoins(float newCoins)
        {
            int actualCoins = Mathf.RoundToInt(newCoins);

            if (IsLivesPerCoinsRewardEnabled && actualCoins > 0)
            {
                if (actualCoins - (Ben10PlayerManager.COINS_X_LIVES * LastRewardedCoinsCount) >= Ben10PlayerManager.COINS_X_LIVES)
                {
                    LastRewardedCoinsCount++;

                    Ben10GameManager.Instance.Ben10PlayerManager.AddLives(1);

                    if (OnLifeRewarded != null)
                    {
                        OnLifeRewarded();
                    }
                }
            }

            base.UpdateCoins(newCoins);
        }

        /// <summary>
        /// Ignores avoided events less than 0.2 seconds apart, so the base handler also skips them.
        /// </summary>
        protected override void HandleOnEnemyAvoided(DestructibleObject obj)
        {
            if ((Time.time - lastTime) > 0.2f)
            {
                lastTime = Time.time;

                ShowScoreNumber(obj, false);

                base.HandleOnEnemyAvoided(obj);
            }
        }

        protected override void HandleOnEnemyDied(DestructibleObject obj)
        {
            ShowScoreNumber(obj, true);

            base.HandleOnEnemyDied(obj);
        }

        public virtual void SetItemCoinMultiplier(float multipler)
        {
            ItemCoinMultiplier = multipler;
        }

        /// <summary>
        /// Add the Corresponding ChestCollected in each Level, once a run however often the stars
        /// are shown.
        /// </summary>
        public virtual void Add3StarsChest()
        {
            // Adds at most one chest per run through ThreeStarsChestAdded, and none for LVL_0001.
            // On LVL_0002, while the PlayerPrefs flag is still 0, the chest is Chest_AttackItem
            // and the flag is set to 1 so it persists across sessions. Every other case adds
            // Chest_LVL2.
            string levelId = Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit;
            int level2Chest = PlayerPrefs.GetInt("Level2ChestCollected", 0);
            Debug.LogError(levelId + " " + level2Chest);
            if (levelId != "LVL_0001" && !ThreeStarsChestAdded)
            {
                ThreeStarsChestAdded = true;
                if (levelId == "LVL_0002" && level2Chest == 0)
                {
                    //chest mejora de ataque spinner
                    ChestsCollected.Add("Chest_AttackItem");
                    
                    PlayerPrefs.SetInt("Level2ChestCollected", 1);
                }
                else
                {
                    ChestsCollected.Add("Chest_LVL2");
                }
            }
        }


        /// <summary>
        /// Clears the chest Ids but leaves ThreeStarsChestAdded set, so Add3StarsChest stays
        /// inactive until Init runs again.
        /// </summary>
        public virtual void RemoveChestsCollected()
        {
            ChestsCollected.Clear();
        }

        /// <summary>
        /// Spawns the score prefab showing floor(score × real score multiplier), for example 25 ×
        /// 1.5 shows 37. An avoided enemy uses its avoided score at the current character's
        /// particle emitter. A destroyed enemy uses its defeated score at its destruction point.
        /// </summary>
        public void ShowScoreNumber(DestructibleObject enemy, bool enemyDead)
        {
            if (ScoreNumberPrefab != null && enemy != null)
            {
                float score = enemy.ScorePerAvoided;
                bool isAlive = true;

                Ben10ScoreNumber scoreNumber = Instantiate(ScoreNumberPrefab) as Ben10ScoreNumber;

                if (enemyDead)
                {
                    score = enemy.ScorePerDefeated;
                    scoreNumber.transform.position = enemy.DestructionParticleContainer.position;
                    scoreNumber.transform.SetParent(Camera.main.transform);
                    isAlive = false;
                }
                else
                {
                    // Parenting first and then zeroing the local position places the number on the
                    // emitter. Reparenting to the camera keeps that world position.
                    scoreNumber.transform.SetParent(Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter.ParticleEmitter);
                    scoreNumber.transform.localPosition = Vector3.zero;
                    scoreNumber.transform.SetParent(Camera.main.transform);
                }

                float multiplier = score * GetRealScoreMultiplier();
                scoreNumber.Show(Mathf.FloorToInt(multiplier), GetColorByCombo(), isAlive);
            }
        }

        /// <summary>
        /// Returns blue when no colors are configured.
        /// </summary>
        protected Color GetColorByCombo()
        {
            Color color = Color.blue;

            int comboIndex = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ComboController.ActualComboIndex;

            if (ComboColors != null)
            {
                if (ComboColors.Count > 0)
                {
                    if ((comboIndex) > (ComboColors.Count - 1))//Si es mayor que la longitud, aplico el ultimo color en la lista
                    {
                        color = ComboColors[ComboColors.Count - 1];
                    }
                    else//El index,equivale al indice correcto del ComboColors
                    {
                        color = ComboColors[comboIndex];
                    }
                }
            }

            return color;
        }
    }
}
