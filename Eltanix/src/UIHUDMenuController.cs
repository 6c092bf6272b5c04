/*
 * Controls the HUD menu window, whose store, map and team sections are pages of a ScrollSnap.
 * OpenSection is the central switch: it opens the window on the requested section, slides to a
 * different section, or closes the window when the same section is requested again, hiding or
 * restoring the header and main menu to match. StartingSection serves as the current section and
 * IsShowed records whether the window is open; swipes, back presses and popup dismissals update
 * them. Closing raises the static OnMenuClosed event, which the HUD buttons use to clear their
 * highlight. Each section can also show a one-time tutorial, remembered in PlayerPrefs.
 */
using UnityEngine;
using System;
using ElvaLia;
using UnityEngine.UI.Extensions;
using SmartLocalization;

namespace Eltanix
{
    public class UIHUDMenuController : UIWindowController
    {
        /// <summary>
        /// Static, so every subscriber hears each menu instance close.
        /// </summary>
        public static event Action<UIHUDMenuController> OnMenuClosed;

        public UIStoreController StoreController;
        public UIHUDMapController MapController;
        public UIHUDTeamSectionController TeamSectionController;
        public UIHUDMenuButtonsController ButtonsController;

        public RectTransform MenuHeader;

        public bool IsShowed { get; set; }

        public MenuSection StartingSection = MenuSection.None;

        public string TeamTutorialID;
        public string MapTutorialID;
        public string StoreTutorialID;

        public AudioClip SwipeSectionClip;

        #region setup controllers

        public override void InitControllers(bool forceLoad = false)
        {
            if (StoreController != null)
                StoreController.Init(forceLoad);

            if (MapController != null)
            {
                MapController.ParentController = this;
                MapController.Init(forceLoad);
            }

            if (TeamSectionController != null)
                TeamSectionController.Init(forceLoad);

            if (ButtonsController != null)
                ButtonsController.Init(forceLoad);
        }

        public override void Open(bool instantAction = false, Action<UIWindowController> openedCallback = null)
        {
            base.Open(instantAction, openedCallback);

            // OpenSection stores the section before calling Open, so the window opens already on
            // the requested section and jumps to its page immediately.
            ShowHideSections(MenuSection.None, StartingSection);
            FocusStartingSection(true);

            IsShowed = true;
        }

        public override void Close(bool instantAction = false, Action<UIWindowController> closedCallback = null)
        {
            base.Close(instantAction, closedCallback);

            // Clears the current section so the next open starts from whichever section is
            // requested.
            SetStartingSection(MenuSection.None);

            IsShowed = false;

            if (OnMenuClosed != null)
                OnMenuClosed(this);
        }

        public override void BindEvents()
        {
            ScrollSnap.onPageChange += HandleOnPageChanged;
            PopUpManager.OnPopUpDismissed += HandleOnPopUpDismissed;
            UICoinsController.OnStoreCalled += HandheldOnStoreCalled;
            base.BindEvents();
        }
        

        public override void UnBindEvents()
        {
            base.UnBindEvents();
            ScrollSnap.onPageChange -= HandleOnPageChanged;
            PopUpManager.OnPopUpDismissed -= HandleOnPopUpDismissed;
            UICoinsController.OnStoreCalled -= HandheldOnStoreCalled;
        }

        #endregion

        #region sections

        public override void BackButtonPressed(bool thereArePopUpsInQueue)
        {
            // Back re-requests the current section, and OpenSection treats a repeat as a close;
            // for example, with Map showing, OpenSection(Map) reaches the Close branch.
            if (IsAffectedByBackButton && !thereArePopUpsInQueue && IsShowed)
            {
                OpenSection(StartingSection);
            }
        }

        public void OpenStore()
        {
            OpenSection(MenuSection.Store);

            if (!string.IsNullOrEmpty(StoreTutorialID))
            {
                UITutorialsID = StoreTutorialID;

                CheckForTutorials();
            }
        }

        public void OpenMap()
        {
            OpenSection(MenuSection.Map);

            if (!string.IsNullOrEmpty(MapTutorialID))
            {
                UITutorialsID = MapTutorialID;

                CheckForTutorials();
            }
        }

        public void OpenTeam()
        {
            OpenSection(MenuSection.Team);

            if (!string.IsNullOrEmpty(TeamTutorialID))
            {
                UITutorialsID = TeamTutorialID;

                CheckForTutorials();
            }
        }

        public void OpenSectionStore()
        {
            // Going through the buttons controller applies its debounce and button highlight
            // instead of calling OpenStore here directly.
            ButtonsController.OpenStore();
        }

        public void OpenSection(MenuSection section)
        {
            // The section is stored before branching so that Open and ShowHideSections both act on
            // the new section.
            MenuSection prevSection = StartingSection;
            SetStartingSection(section);

            if (!IsShowed)
            {
                // Opens instantly rather than animated, and hides the header and main menu while
                // the menu is up.
                Open(true);

                if(MenuHeader != null)
                    MenuHeader.gameObject.SetActive(false);

                if (Ben10GameManager.Instance.CurrentMenuGameMode != null)
                    Ben10GameManager.Instance.CurrentMenuGameMode.HideMainMenu();
            }
            else if (prevSection != section)
            {
                // Animations are chosen from the new section alone, and then the scroll slides to
                // its page instead of jumping.
                ShowHideSections(MenuSection.None, StartingSection);
                FocusStartingSection(false);
            }
            else
            {
                Close(true);

                if(MenuHeader != null)
                    MenuHeader.gameObject.SetActive(true);

                if (Ben10GameManager.Instance.CurrentMenuGameMode != null)
                    Ben10GameManager.Instance.CurrentMenuGameMode.ShowMainMenu(true);
            }
        }

        public void SetStartingSection(MenuSection newStartingSection)
        {
            StartingSection = newStartingSection;
        }

        #endregion

        protected void FocusStartingSection(bool immediateFocus = true)
        {
            ScrollSnap scroll = GetComponentInChildren<ScrollSnap>(true);
            if (scroll != null)
            {
                // The MenuSection value is used directly as the page index, so the enum order must
                // match the ScrollSnap page order.
                scroll.startingPageIndex = (int)StartingSection;
                scroll.ChangePage((int)StartingSection, immediateFocus);
            }
        }

        protected void HandleOnPageChanged(int newPageNumber)
        {
            // Page changes are ignored while the menu is hidden or while GetPreviousPopUp returns
            // a popup.
            if (IsShowed && Ben10GameManager.Instance.PopUpManager.GetPreviousPopUp() == null)
            {
                MenuSection prevSection = StartingSection;
                MenuSection currentSection = (MenuSection)newPageNumber;

                if (prevSection != currentSection)
                {
                    ShowHideSections(prevSection, currentSection);

                    // The swipe sound plays only when the page lands on a different section from
                    // before.
                    if (SwipeSectionClip != null)
                        Ben10GameManager.Instance.SoundManager.PlaySound(SwipeSectionClip);
                }

                SetStartingSection(currentSection);
            }
        }

        public override void HandleOnPopUpDismissed(UIManager uiManager)
        {
            base.HandleOnPopUpDismissed(uiManager);

            if (uiManager != null)
            {
                // Dismissing a tutorial popup marks the menu as shown again.
                if (uiManager.PopUpType == (int)Ben10PopUpManager.PopUpType.Tutorial)
                    IsShowed = true;
            }
        }

        public override bool CheckForTutorials()
        {
            bool invokePopUp = false;

            if (!string.IsNullOrEmpty(UITutorialsID))
            {
                // A stored 0, or no key, means this tutorial has not been shown. Once it is
                // instantiated the key is set to 1, so each tutorial ID appears at most once. The
                // Open_TeamSelection key is also set to 1 whenever any tutorial is shown.
                int tutEnabled = PlayerPrefs.GetInt(UITutorialsID, 0);
                if (tutEnabled == 0)
                {
                    UITutorial ret = Ben10GameManager.Instance.UITutorialsManager.InstantiateTutorial(UITutorialsID);
                    if(ret != null)
                    {
                        ret.Init(true);
                        PlayerPrefs.SetInt(UITutorialsID, 1);
                        PlayerPrefs.SetInt("Open_TeamSelection", 1);
                    }
                }
            }

            return invokePopUp;
        }

        protected void HandheldOnStoreCalled(UICoinsController obj)
        {
            // The coins display's store request goes straight to OpenStore, skipping the buttons
            // controller's debounce and highlight.
            OpenStore();
        }

        protected void ShowHideSections(MenuSection currentSection, MenuSection newSection)
        {
            // Store and Team are re-initialized with forceLoad before they animate in, while Map
            // only animates; None matches no case and changes nothing.
            switch (newSection)
            {
                case MenuSection.Store:

                    MapController.AnimOut();
                    TeamSectionController.AnimOut();
                    StoreController.Init(true);
                    StoreController.AnimIn();

                    break;

                case MenuSection.Map:

                    StoreController.AnimOut();
                    TeamSectionController.AnimOut();
                    MapController.AnimIn();

                    break;

                case MenuSection.Team:

                    StoreController.AnimOut();
                    MapController.AnimOut();
                    TeamSectionController.Init(true);
                    TeamSectionController.AnimIn();

                    break;
            }
        }
    }
}
