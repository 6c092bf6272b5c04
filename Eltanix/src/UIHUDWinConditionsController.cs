/*
 * Builds the HUD rows for the current level's win conditions. Init resolves the level id, destroys
 * any rows already under the container, and then instantiates one row per level condition whose
 * type has a configured prefab of the expected controller class. Each new row gets the counter
 * flags, and its condition is recorded in a parallel list. InitControllers then gives each row the
 * condition at the same index and initialises it. GetWinConditions exposes the built rows, which
 * the level-complete window checks when it records stars.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class UIHUDWinConditionsController : UIBaseController
	{
		/// <summary>
		/// Inspector entry that maps one condition type to the prefab used for its row;
		/// GetUIWinConditionData uses the first entry whose type matches.
		/// </summary>
		[System.Serializable]
		public class UIWinConditionData
		{
			public Ben10WinConditionType WinConditionType;
			public UIWinConditionController Prefab;
		}

		public List<UIWinConditionData> WinConditionsPrefabs;
		public RectTransform WinConditionContainer;
		public bool UseCounterWinConditions = true;
		public bool DecrementalCounters = true;
		public bool ShowTotalCounts;

		protected List<UIWinConditionController> WinConditions;

		protected List<WinConditionData> WinConditionsData;

		/// <summary>
		/// Holds only the conditions that actually got a row, in row order, so index i here matches
		/// row i in WinConditions even when some conditions were skipped.
		/// </summary>
		private List<WinConditionData> rowWinConditionsData;

		public string LevelId { get; set; }

		public override void Init(bool forceLoad = false)
		{
			// Order matters: the level id must be known before LoadWinConditions fetches the
			// level, and old rows are removed first so a forced rebuild does not duplicate them.
			if (!IsInitialized || forceLoad)
			{
                LoadLevelId();
                CleanWinConditions();
				LoadWinConditions();
				
				base.Init(forceLoad);
			}
		}

		public override void InitControllers(bool forceLoad = false)
		{
			if (WinConditions != null && WinConditions.Count > 0 && WinConditionsData != null  && WinConditionsData.Count > 0)
			{
				// Before LoadWinConditions has run, the row list is null, so the level's full list
				// is used instead.
				List<WinConditionData> rowData = rowWinConditionsData ?? WinConditionsData;
				int winCountDataCount = rowData.Count;
				
				int uiWinCondCount = WinConditions.Count;
				for (int i = 0; i < uiWinCondCount; ++i)
				{
					UIWinConditionController uiWinCondController = WinConditions[i];
					if (uiWinCondController != null)
					{
						// Each row shows the data of the goal it was built for; a row with no
						// matching data is hidden instead of left showing old values.
						if (i < winCountDataCount)
						{
							WinConditionData winCondData = rowData[i];
														
							uiWinCondController.WinConditionData = winCondData;
							uiWinCondController.Init(forceLoad);
						}
						else
						{
							//We need more Data
							uiWinCondController.gameObject.SetActive(false);
						}
					}
				}
			}
		}

		public List<UIWinConditionController> GetWinConditions()
		{
			return WinConditions;
		}

		protected virtual void CleanWinConditions()
		{
			// Object.Destroy takes effect at the end of the frame, so the old rows still exist
			// briefly; they are left out of the new WinConditions list because LoadWinConditions
			// recreates it.
			UIWinConditionController[] winConds = GameObjectUtils.GetComponentsInHierarchy<UIWinConditionController>(WinConditionContainer.gameObject, true, false);
			if (winConds != null && winConds.Length > 0)
			{
				int count = winConds.Length;
					
				for (int i = count - 1; i >= 0; --i)
				{
					UIWinConditionController uiWinCondition = winConds[i];
					if (uiWinCondition != null)
					{
						Object.Destroy(uiWinCondition.gameObject);
					}
				}
			}
		}

        protected virtual void LoadLevelId()
        {
            // A LevelId set by the caller, as the level-complete window does, is kept; otherwise
            // the current level is used, then the game mode's default.
            if (string.IsNullOrEmpty(LevelId))
            {
                LevelId = Ben10GameManager.Instance.GetCurrentLevelId();

                if (string.IsNullOrEmpty(LevelId))
                {
                    LevelId = Ben10GameManager.Instance.CurrentGameplayGameMode.DefaultLevelId;
                }
            }
        }

		protected virtual void LoadWinConditions()
		{
			// The lists are recreated on each load, which drops references to rows from the
			// previous build.
			WinConditionsData = new List<WinConditionData>();
			WinConditions = new List<UIWinConditionController>();
			rowWinConditionsData = new List<WinConditionData>();
			
			LevelData levelData = Singleton<LevelManager>.Instance.GetLevel(LevelId);
			if (levelData != null && levelData.Setting != null)
			{
				// Assigned by reference, so WinConditionsData is the level setting's own list; a
				// null list there produces no rows.
				WinConditionsData = levelData.Setting.WinConditions;
			}
			
			if (WinConditionsData != null && WinConditionsData.Count > 0 && WinConditionContainer != null)
			{
				foreach (WinConditionData data in WinConditionsData)
				{
					if (data != null)
					{
						UIWinConditionData uiWinCondData = GetUIWinConditionData((Ben10WinConditionType)data.Type);
						
						if (uiWinCondData != null && uiWinCondData.Prefab != null)
						{
							UIWinConditionController uiWinCond = null;
							// The prefab must be of the class that matches its type, or no row is
							// made. The four boss-style hit types all require
							// UIHUDBossWinConditionController, and types not listed here get no
							// row.
							switch (uiWinCondData.WinConditionType)
							{
								case Ben10WinConditionType.Meters:
									if (uiWinCondData.Prefab is UIHUDMetersWinConditionController)
									{
										uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
									}
								break;
							
								case Ben10WinConditionType.Coins:
									if (uiWinCondData.Prefab is UIHUDCoinsWinConditionController)
									{
										uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
									}
								break;
							
								case Ben10WinConditionType.KillEnemies:
									if (uiWinCondData.Prefab is UIHUDEnemiesWinConditionController)
									{
										uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
									}
								break;

								case Ben10WinConditionType.KillEnemiesByType:
									if (uiWinCondData.Prefab is UIHUDEnemiesByTypeWinConditionController)
									{
										uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
									}
								break;

                                case Ben10WinConditionType.BossHit:
                                    if (uiWinCondData.Prefab is UIHUDBossWinConditionController)
                                    {
                                        uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
                                    }
                                break;

                                case Ben10WinConditionType.HexHit:
                                    if (uiWinCondData.Prefab is UIHUDBossWinConditionController)
                                    {
                                        uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
                                    }
                                break;

                                case Ben10WinConditionType.AnimoHit:
                                    if (uiWinCondData.Prefab is UIHUDBossWinConditionController)
                                    {
                                        uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
                                    }
                                break;

                                case Ben10WinConditionType.ZombozoHit:
                                    if (uiWinCondData.Prefab is UIHUDBossWinConditionController)
                                    {
                                        uiWinCond = Object.Instantiate(uiWinCondData.Prefab);
                                    }
                                break;
							}
							
							if (uiWinCond != null)
							{
								uiWinCond.IsDecremental = DecrementalCounters;
								uiWinCond.IsCounter = UseCounterWinConditions;
                                uiWinCond.ShowTotalCount = ShowTotalCounts;
								
								AddWinCondition(uiWinCond);
								// Added only together with a row, so the two lists keep the same
								// length and order.
								rowWinConditionsData.Add(data);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when no entry matches or the list is empty.
		/// </summary>
		protected UIWinConditionData GetUIWinConditionData(Ben10WinConditionType type)
		{
			UIWinConditionData cond = null;
			if (WinConditionsPrefabs != null && WinConditionsPrefabs.Count > 0)
			{
				foreach (UIWinConditionData uiWinCond in WinConditionsPrefabs)
				{
					if (uiWinCond != null && uiWinCond.WinConditionType == type)
					{
						cond = uiWinCond;
						break;
					}
				}
			}
			
			return cond;
		}

		protected void AddWinCondition(UIWinConditionController winCond)
		{
			if (WinConditions == null)
			{
				WinConditions = new List<UIWinConditionController>();
			}
			
			if (WinConditionContainer != null && winCond != null)
			{
				// SetParent keeps world scale by default, so the local scale is reset to one after
				// the row moves under the container.
				winCond.transform.SetParent(WinConditionContainer);
				winCond.transform.localScale = Vector3.one;
				
				winCond.gameObject.SetActive(true);

				WinConditions.Add(winCond);
			}
			else
			{
				// Without a container, the new instance is destroyed rather than left unparented
				// in the scene.
				Object.Destroy(winCond.gameObject);
			}
		}
	}
}
