using UnityEngine;
using System;
using System.Collections.Generic;
using ElvaLia;
using Eltanix.TutorialSystem;

namespace Eltanix
{
	/// <summary>
	/// Pop-up manager of the game. Every pop-up id of the game is a PopUpType; the pop-up of an
	/// id is the prefab "UI_Popup_&lt;PopUpType&gt;" under PopUpsPath, whose root carries the
	/// window class of that pop-up. Ids without a window class here show nothing.
	/// </summary>
	public class Ben10PopUpManager : PopUpManager
	{
		#region Pop-up ids

		/// <summary>
		/// The pop-up ids. The numbered ones are the ids the code passes as literals; the others
		/// follow them.
		/// </summary>
		public enum PopUpType
		{
			None = -1,
			LevelLost = 4,
			SettingsInGame = 8,
			StoreItemDetails = 14,
			RewardScreen = 18,
			StoreItemBuySuccess = 20,
			ParentalControl = 25,
			PurchaseFail = 27,
			DailyChallengeReward = 30,
			UpgradeItemComplete = 32,
			QuitWithBoosters = 35,
			BillingNotSupported = 36,
			SelectCharacterPopup = 38,
			UpdateDialog = 39,
			Terms = 40,
			Settings,
			TermsAndPolicy_Content,
			Settings_Language,
			Credits,
			DebugScreen,
			ExitGame,
			LevelInfo,
			DailyChallenge,
			Achievement,
			Pause,
			LevelComplete,
			ExperienceReceived,
			ContinueGame,
			AvatarsPopUp,
			UpgradeCharacterPopUp,
			ImproveOmnitrixPopUp,
			UpgradeItemDetailsPopUp,
			PurchaseHardCoinPopUp,
			ExpBoosterComplete,
			BoosterPopUp,
			CollectedInputMapper,
			UnlockInto,
			Tutorial,
			GameTutorial,
			StoryTutorial,
			JustPlayAsBen
		}

		#endregion

		#region Constants

		public const string POPUP_PREFAB_PREFIX = "UI_Popup_";

		/// <summary>
		/// The window class on the root of each pop-up's prefab.
		/// </summary>
		protected static readonly Dictionary<PopUpType, Type> PopUpWindows = new Dictionary<PopUpType, Type>
		{
			{ PopUpType.LevelLost, typeof(UILevelLostController) },
			{ PopUpType.SettingsInGame, typeof(UISettingsController) },
			{ PopUpType.Settings, typeof(UISettingsController) },
			{ PopUpType.StoreItemDetails, typeof(UIStoreItemDetailsController) },
			{ PopUpType.RewardScreen, typeof(UI_RewardScreenController) },
			{ PopUpType.StoreItemBuySuccess, typeof(UIStoreItemBuySuccess) },
			{ PopUpType.ParentalControl, typeof(UIParentalControlController) },
			{ PopUpType.PurchaseFail, typeof(UIPurchaseFailController) },
			{ PopUpType.DailyChallengeReward, typeof(UI_RewardScreenController) },
			{ PopUpType.UpgradeItemComplete, typeof(UIUpgradeItemCompleteController) },
			{ PopUpType.QuitWithBoosters, typeof(UIQuitWithBoosters) },
			{ PopUpType.BillingNotSupported, typeof(UIPurchaseFailController) },
			{ PopUpType.Terms, typeof(UITermsAndPolicyController) },
			{ PopUpType.TermsAndPolicy_Content, typeof(UITermsAndPolicyDetailController) },
			{ PopUpType.Settings_Language, typeof(UILanguageSelectionController) },
			{ PopUpType.Credits, typeof(UICreditsController) },
			{ PopUpType.ExitGame, typeof(UI_ExitGame) },
			{ PopUpType.LevelInfo, typeof(UILevelInfoController) },
			{ PopUpType.DailyChallenge, typeof(UIDailyChallengeController) },
			{ PopUpType.Achievement, typeof(UIHUDAchievementsController) },
			{ PopUpType.Pause, typeof(UIPauseController) },
			{ PopUpType.LevelComplete, typeof(UILevelCompleteController) },
			{ PopUpType.ExperienceReceived, typeof(UILevelCompleteExperienceController) },
			{ PopUpType.ContinueGame, typeof(UI_ContinueGameController) },
			{ PopUpType.AvatarsPopUp, typeof(UIHUDTeamSelectionController) },
			{ PopUpType.BoosterPopUp, typeof(UIHUDBoostersController) },
			{ PopUpType.UpgradeCharacterPopUp, typeof(UIImproveAlienController) },
			{ PopUpType.ImproveOmnitrixPopUp, typeof(UIImproveOmnitrixController) },
			{ PopUpType.UpgradeItemDetailsPopUp, typeof(UIUpgradeItemDetailsController) },
			{ PopUpType.GameTutorial, typeof(GameTutorialEvent) }
		};

		#endregion

		#region Public Functions

		public static new Ben10PopUpManager Instance
		{
			get
			{
				return Singleton<Ben10PopUpManager>.Instance;
			}
		}

		/// <summary>
		/// True when the pop-up in front of the queue has this id.
		/// </summary>
		public virtual bool IsFirstInQueue(int popUpType)
		{
			UIWindowManager first = GetFirstPopUp();

			return first != null && first.PopUpType == popUpType;
		}

		#endregion

		#region Protected Functions

		/// <summary>
		/// A blank prefab of the pop-up's window class, loaded from its path; null for an id
		/// without a window.
		/// </summary>
		protected override GameObject LoadPopUpPrefab(int popUpId)
		{
			Type windowType;

			if (!PopUpWindows.TryGetValue((PopUpType)popUpId, out windowType))
			{
				return null;
			}

			Component window = Resources.Load(PopUpsPath + POPUP_PREFAB_PREFIX + (PopUpType)popUpId, windowType) as Component;

			return window != null ? window.gameObject : null;
		}

		#endregion
	}
}
