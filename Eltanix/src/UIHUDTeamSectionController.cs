/*
 * Team section panel built on UITeamConfigController. It starts an optional Ben avatar after the
 * base controllers and shows or hides its body container along with the animator's "In" and "Out"
 * triggers. It calls Init(true) whenever the team selection, improve alien or improve Omnitrix
 * window raises its closed event.
 */
using UnityEngine;
using UnityEngine.UI;
using ElvaLia;

namespace Eltanix
{
  /// <summary>
  /// Class controller to select characters in the game.
  /// </summary>
  public class UIHUDTeamSectionController : UITeamConfigController
  {
    #region Public Properties

    public UIBenSkinAvatar BenAvatar;

    public RectTransform BodyContainer;

    public Image Overlay;

    #endregion

    #region Public Methods

    
    /// <summary>
    /// The avatar gets the same forceLoad flag, and only after the base controllers have run.
    /// </summary>
    public override void InitControllers(bool forceLoad = false)
    {
      base.InitControllers(forceLoad);

      if (BenAvatar != null)
      {
        BenAvatar.Init(forceLoad); 
      }
    }

    public override void UnBindEvents()
    {
      base.UnBindEvents();

      // Mirrors BindEvents. The events are static, so a handler left attached keeps this instance
      // reachable and keeps receiving calls.
      UIHUDTeamSelectionController.OnTeamSelectionClosed -= HandleOnPopUpDismissed;
      UIImproveAlienController.OnImproveAlienClosed -= HandleOnPopUpDismissed;
      UIImproveOmnitrixController.OnImproveOmnitrixClosed -= HandleOnPopUpDismissed;


    }


    public override void BindEvents()
    {
      base.BindEvents();

      UIHUDTeamSelectionController.OnTeamSelectionClosed += HandleOnPopUpDismissed;
      UIImproveAlienController.OnImproveAlienClosed += HandleOnPopUpDismissed;
      UIImproveOmnitrixController.OnImproveOmnitrixClosed += HandleOnPopUpDismissed;

    }

    public void AnimIn()
    {
      if (Animator != null)
      {
        // Clearing both triggers first stops an Out trigger still pending from AnimOut from firing
        // after In.
        Animator.ResetTrigger("In");
        Animator.ResetTrigger("Out");
      }
   
      if (Animator != null)
      {
        Animator.enabled = true;
        Animator.SetTrigger("In");
      }

      ShowBody(true);
    }


    public void AnimOut()
    {
      if (Animator != null)
      {
        Animator.enabled = true;
        Animator.SetTrigger("Out");
      }
      // The body is hidden at once, not when the Out animation ends.
      ShowBody(false);
    }


    /// <summary>
    /// Activates or deactivates the body container element.
    /// </summary>
    /// <param name="show">A value indicating whether to show or hide.</param>
    public void ShowBody(bool show)
    {
      if (BodyContainer != null)
      {
        BodyContainer.gameObject.SetActive(show);
      }
    }

    public void SelectBen()
    {
      ShowBenDetails();
    }
    #endregion

    #region Protected Methods

    protected void ShowBenDetails()
    {
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Each of the three closed events lands here and forces a reload through Init(true).
    /// </summary>
    public virtual void HandleOnPopUpDismissed()
    {
      Init(true);
    }

    #endregion


  }
}
