using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Pop-up that shows the chests' rewards (ChestManager.RewardList), one item at a time. When
	/// they are collected the chest lists are emptied and the screen goes on to the pop-up set with
	/// PreConfigPopUp, restarts the level, or goes back to the level-complete screen it came from.
	/// </summary>
	public class UI_RewardScreenController : UIWindowController
	{
		public static event Action OnRewardCollected;

		public Text ItemText;
		public Image ItemSprite;
		public List<Sprite> Sprites;

		/// <summary>
		/// -1 means no follow-up pop-up. Static, so it is set through PreConfigPopUp before this
		/// pop-up opens.
		/// </summary>
		protected static int nextPopUp = -1;
		protected static bool restartLevel;

		protected List<StoreItemData> Rewards = new List<StoreItemData>();
		protected int CurrentReward;
		protected bool shownOverLevelComplete;

		/// <summary>
		/// The pop-up shown after the rewards are collected (-1 for none) and whether the level
		/// restarts then.
		/// </summary>
		public static void PreConfigPopUp(int _nextPopUp, bool _restartLevel)
		{
			nextPopUp = _nextPopUp;
			restartLevel = _restartLevel;
		}

		public override void InitControllers(bool forceLoad = false)
		{
			Rewards.Clear();
			List<ChestManager.ChestRewardData> rewardList = Ben10GameManager.Instance.ChestManager.RewardList;
			if (rewardList != null)
			{
				foreach (ChestManager.ChestRewardData reward in rewardList)
				{
					if (reward != null && reward.Items != null)
					{
						Rewards.AddRange(reward.Items.FindAll(item => item != null));
					}
				}
			}

			CurrentReward = 0;
			shownOverLevelComplete = false;
			ShowReward();
		}

		/// <summary>
		/// Shown in place of the level-complete pop-up (its chest or its Next), the screen goes back
		/// to it.
		/// </summary>
		public override void HandleOnPopUpDismissed(UIManager uiManager)
		{
			shownOverLevelComplete |= uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.LevelComplete;
		}

		/// <summary>
		/// Shows the next reward; after the last one the rewards are collected.
		/// </summary>
		public virtual void NextReward()
		{
			CurrentReward++;

			if (CurrentReward < Rewards.Count)
			{
				ShowReward();
			}
			else
			{
				CollectRewards();
			}
		}

		/// <summary>
		/// The rewards were credited when the chests were opened; here the chest lists are emptied
		/// and the screen moves on.
		/// </summary>
		public virtual void CollectRewards()
		{
			int popUpToShow = nextPopUp;
			bool restart = restartLevel;
			PreConfigPopUp(-1, false);

			Ben10GameManager.Instance.ChestManager.CleanRewardList();

			// Chests are counted by the run's score manager; a daily challenge chest opened in the
			// menu was never counted there.
			Ben10ScoreManager scoreManager = Ben10GameManager.Instance.Ben10ScoreManager;
			if (scoreManager != null && scoreManager.ChestsCollected != null)
			{
				scoreManager.RemoveChestsCollected();
			}

			if (OnRewardCollected != null)
			{
				OnRewardCollected();
			}

			ClosePopUp(false);

			if (restart)
			{
				Ben10GameManager.Instance.RestartLevel();
			}
			else if (popUpToShow != -1)
			{
				Ben10GameManager.Instance.PopUpManager.Show(popUpToShow, true);
			}
			else if (shownOverLevelComplete)
			{
				Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.LevelComplete, true);
			}
		}

		/// <summary>
		/// The item's localized description with its amount, and its sprite by the index in
		/// ImagePath.
		/// </summary>
		protected virtual void ShowReward()
		{
			if (CurrentReward >= Rewards.Count)
			{
				return;
			}

			StoreItemData item = Rewards[CurrentReward];

			if (ItemText != null)
			{
				string text = string.IsNullOrEmpty(item.Description) ? string.Empty : Ben10GameManager.Instance.LanguageManager.GetTextValue(item.Description);
				Ben10GameManager.Instance.LanguageManager.ChangeTextValue(string.Format(text, item.Amount), ItemText, false);
			}

			int spriteIndex;
			if (ItemSprite != null && Sprites != null && int.TryParse(item.ImagePath, out spriteIndex) && spriteIndex >= 0 && spriteIndex < Sprites.Count)
			{
				ItemSprite.overrideSprite = Sprites[spriteIndex];
			}
		}
	}
}
