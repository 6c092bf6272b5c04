/*
 * Runs the in-game HUD window: it initializes its optional child HUD controllers, closes and
 * reopens itself as popups are shown and dismissed, and opens the Pause popup on request. Private
 * flags let the popup handlers tell a return from settings apart from leaving the pause menu. The
 * omnitrix panel hides at once but shows after 0.5 s, and at that point active booster icons are
 * redrawn one after another.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;
using Eltanix.TutorialSystem;
using System;

namespace Eltanix
{
	public class UIHUDGameplay : UIWindowController
	{

		#region

		public UIHUDScoreboardController ScoreboardController;

		public UIHUDWinConditionsController WinConditionsController;

		public UIBoosterController BoostersController;

		public UIHUDOmnitrixController OmnitrixController;

		public UIHUDHitPointsController HitPointsController;

		public UIHUDCollectibleItemController CollectibleItemController;

		public UIHUDSkillsController SkillController;

		public GameObject AlienContainer;

		public Image PanelFade;

		/// <summary>
		/// Pause needs this to be true. A tutorial start clears it, and a tutorial end or enabling
		/// the HUD sets it again.
		/// </summary>
		public bool CanPauseGame = true;

		/// <summary>
		/// Set when the Pause popup shows; cleared only when that popup is dismissed without
		/// SettingsFlag set.
		/// </summary>
		private bool PauseFlag;
		/// <summary>
		/// Set by the LevelComplete popup and never cleared in this class, so afterwards UnlockInto
		/// popups no longer close or reopen the HUD.
		/// </summary>
		private bool LevelCompleteFlag;
		/// <summary>
		/// Marks a return from settings so the reshown Pause popup does not close the HUD again; it
		/// is cleared when that popup shows.
		/// </summary>
		private bool SettingsFlag;
		/// <summary>
		/// While true, Pause may proceed even if the game already reports itself paused.
		/// </summary>
		private bool BoostersFlag;

		#endregion

		#region IUIController method implementation
		protected override void OnEnable()
		{
			base.OnEnable();
			CanPauseGame = true;
		}

		/// <summary>
		/// These are static events, so each subscription must be removed in UnBindEvents or the
		/// event keeps calling this instance.
		/// </summary>
		public override void BindEvents()
		{
			base.BindEvents();
			UI_ContinueGameController.OnContinueGame += HandleContinueGame;
			Eltanix.TutorialSystem.GameTutorialEvent.OnStartTutorialEvent += Eltanix_TutorialSystem_GameTutorialEvent_OnStartTutorialEvent;
			Eltanix.TutorialSystem.GameTutorialEvent.OnEndTutorialEvent += Eltanix_TutorialSystem_GameTutorialEvent_OnEndTutorialEvent;
			PlayerState.OnPlayerStateStarted += HandleOnStartDie;
			UIHUDBoostersController.OnBoosterPopUpShowed += HandleOnBoostersShowed;
			UIPauseController.OnPauseContinue += HandleOnPauseContinue;
		}
		public override void UnBindEvents()
		{
			base.UnBindEvents();
			UI_ContinueGameController.OnContinueGame -= HandleContinueGame;
			UIHUDBoostersController.OnBoosterPopUpShowed -= HandleOnBoostersShowed;
			Eltanix.TutorialSystem.GameTutorialEvent.OnStartTutorialEvent -= Eltanix_TutorialSystem_GameTutorialEvent_OnStartTutorialEvent;
			Eltanix.TutorialSystem.GameTutorialEvent.OnEndTutorialEvent -= Eltanix_TutorialSystem_GameTutorialEvent_OnEndTutorialEvent;
			PlayerState.OnPlayerStateStarted -= HandleOnStartDie;
			UIPauseController.OnPauseContinue -= HandleOnPauseContinue;
		}
		/// <summary>
		/// OnUIHUDLoaded is raised last, after every assigned child is initialized and the booster
		/// redraws have been started.
		/// </summary>
		public override void InitControllers(bool forceLoad = false)
		{
			//UIScoreboardController
			if (ScoreboardController != null)
			{
				ScoreboardController.Init(forceLoad);
			}

			//UIWinConditionsController
			if (WinConditionsController != null)
			{
				WinConditionsController.Init(forceLoad);
			}

			//UIBoosterController
			if (BoostersController != null)
			{
				BoostersController.Init(forceLoad);
			}

			//UIHUDHitPointsController
			if (HitPointsController != null)
			{
				HitPointsController.Init(forceLoad);
			}

			//UIHUDOmnitrixController
			if (OmnitrixController != null)
			{
				OmnitrixController.Init(forceLoad);
				HideOmnitrix(true, true, false);
			}

			//UIHUDCollectibleItemController
			if (CollectibleItemController != null)
			{
				CollectibleItemController.Init(forceLoad);
			}

			CheckBoosterInUse();
			if(OnUIHUDLoaded != null){
				OnUIHUDLoaded();	
			}
		}
		/// <summary>
		/// While paused, dismissing Settings sets SettingsFlag, and dismissing Pause reopens the
		/// HUD unless SettingsFlag is set. When not paused, dismissing UnlockInto reopens the HUD
		/// before level completion.
		/// </summary>
		public override void HandleOnPopUpDismissed(UIManager uiManager)
		{
			base.HandleOnPopUpDismissed(uiManager);
			if (uiManager != null && uiManager.PopUpType != (int)Ben10PopUpManager.PopUpType.CollectedInputMapper)
			{
				if(PauseFlag)
				{
					if(uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.Settings || uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.SettingsInGame)
					{
						SettingsFlag = true;
					}else if(!SettingsFlag && uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.Pause){
						Open();
						PauseFlag = false;
					}
				}else if(uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.UnlockInto && LevelCompleteFlag == false){
					Open();
				}
			}
		}

		public override void HandleOnPopUpShowed(UIManager uiManager)
		{
			if(uiManager != null && uiManager.PopUpType != (int)Ben10PopUpManager.PopUpType.CollectedInputMapper){
				if(uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.BoosterPopUp){
					Close();
				}
				if(uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.LevelComplete){
					LevelCompleteFlag = true;
				}
				// Set before the check below so that the Pause popup itself closes the HUD in this
				// same call.
				if (uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.Pause) 
				{
					PauseFlag = true;
				}
				if(PauseFlag)
				{
					// While paused, each non-settings popup closes the HUD, except the Pause popup
					// reshown after settings, which only clears SettingsFlag.
					if (!SettingsFlag && uiManager.PopUpType != (int)Ben10PopUpManager.PopUpType.Settings && uiManager.PopUpType != (int)Ben10PopUpManager.PopUpType.SettingsInGame) 
					{
						Close();
					}else if(SettingsFlag && uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.Pause){
						SettingsFlag = false;
					}
				}else if (uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.UnlockInto && LevelCompleteFlag == false) {
					Close();
				}
			}
			base.HandleOnPopUpShowed(uiManager);
		}

		/// <summary>
		/// Hiding the booster popup reshows the omnitrix after the usual delay and leaves the alien
		/// container as it is.
		/// </summary>
		private void HandleOnBoostersShowed(bool enabled){
			BoostersFlag = enabled;
			if(!enabled){
				HideOmnitrix(false, false, false);
			}
		}

		private void HandleOnPauseContinue()
		{
			// Resuming reshows the omnitrix unless the level id is LVL_0001 or the omnitrix is
			// already charged.
			if(!(Ben10GameManager.Instance.GetCurrentLevelId().Equals("LVL_0001")) && !OmnitrixController.IsCharged){
				HideOmnitrix(false, false, false);
			}
		}

		void Eltanix_TutorialSystem_GameTutorialEvent_OnEndTutorialEvent(TutorialData tutorialInstance)
		{
			CanPauseGame = true;
		}

		void Eltanix_TutorialSystem_GameTutorialEvent_OnStartTutorialEvent(TutorialData tutorialInstance)
		{
			CanPauseGame = false;
		}

		public override void BackButtonPressed(bool thereArePopUpsInQueue)
		{

			if (!thereArePopUpsInQueue && IsAffectedByBackButton)
			{
				Pause();
			}
		}

		public virtual void HandleContinueGame()
		{
			Open();
		}

		public virtual void HandleGamePause(bool pause)
		{
			if (pause)
			{
				Close();
			}
		}

		public virtual void HandleOnStartDie(PlayerState playerState)
		{
		}

		/// <summary>
		/// Needs CanPauseGame plus either an unpaused game or the booster popup being up. Does
		/// nothing while the player is dead.
		/// </summary>
		public void Pause()
		{
			if ((!Ben10GameManager.Instance.IsPaused && CanPauseGame)||(CanPauseGame && BoostersFlag))
			{
				if(!Ben10PlayerManager.Instance.IsDied()){
					Close();

					Ben10GameManager.Instance.PopUpManager.Show((int)Ben10PopUpManager.PopUpType.Pause, true);
				}
			}
		}

		public void DisableOmnitrixAliens(bool disable){
			if(AlienContainer!=null){
				AlienContainer.SetActive(!disable);
			}
		}

		/// <summary>
		/// Hiding is immediate and showing waits 0.5 s, yet OnOmnitrixHidden is raised at once
		/// either way. backToBen also resets the portrait and hides the skill panel.
		/// </summary>
		public void HideOmnitrix(bool hide, bool showAlienContainer = true, bool backToBen = false){

			if(showAlienContainer && AlienContainer != null){
				AlienContainer.SetActive(!hide);
			}

			if(backToBen){
				if(HitPointsController != null){
					HitPointsController.gameObject.GetComponent<UIHUDCharacterPortraitController>().ShowPortrait("Ben");
				}

				if(SkillController != null){
					SkillController.Hide();
				}
			}
				
			if(!hide){
				// Called by method name, so renaming ShowOmnitrix breaks this only at run time.
				Invoke("ShowOmnitrix", 0.5f);
			}else{
				OmnitrixController.gameObject.SetActive(false);
			}

			if(OnOmnitrixHidden != null){
				OnOmnitrixHidden(hide);
			}
		}

		private void ShowOmnitrix(){
			OmnitrixController.gameObject.SetActive(true);
			CheckBoosterInUse();
			OnOmnitrixEnabled();
			OmnitrixController.GetComponent<Animator>().SetTrigger("in");
		}

		/// <summary>
		/// Booster i lights after i times 0.5 s, so three boosters appear at 0, 0.5 and 1 s.
		/// </summary>
		public void CheckBoosterInUse(){
			var usedBoosters = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.ActiveBoosters;
			if(usedBoosters != null && usedBoosters.Count>0){
				for(var i=0; i<usedBoosters.Count; i++ ){
					StartCoroutine(DrawBoostersInUse(i*0.5f, usedBoosters[i]));
				}
			}
		}

		public void ActiveFade(bool active){
			if(PanelFade != null){
				PanelFade.enabled = active;
			}
		}

		System.Collections.IEnumerator DrawBoostersInUse(float sec, string boosterid)
		{
			yield return new WaitForSeconds(sec);
			BoostersController.ActiveBoosterHudImage(boosterid, true);
		}

		public static event Action OnUIHUDLoaded;
		public static event Action OnOmnitrixEnabled;
		public static event Action<bool> OnOmnitrixHidden;
		#endregion
	}
}
