/*
 * Continue pop-up shown after the player dies. Init pauses the game, enables the animator and
 * clears ContinuePulse. ContinueLevel spends one life with an animation and waits ContinueTime. If
 * lives are still at least zero, it restores the checkpoint and camera, unpauses, raises
 * OnContinueGame and closes. ContinuePulse blocks repeat taps and Retry once a continue has
 * started.
 */
using System;
using System.Collections;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UI_ContinueGameController : UIWindowController
    {
        //Constants
        public const string LOSE_LIFE_ANIMATION_TRIGGER = "Loselife";

        //Callbacks
        public static event Action OnContinueGame;

        //UI
        public Text LivesText;
        public AudioClip SeriouslyVoice;
        public UILivesController LivesController;

        public float ContinueTime = 1f;

        //Variables
        protected bool ContinuePulse;

        //Methodos
        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);
            ContinuePulse = false;

            Ben10GameManager.Instance.PauseGame(true);
            Animator.enabled = true;
        }

        public override void InitControllers(bool forceLoad = false)
        {
            base.InitControllers(forceLoad);
            if (LivesController != null)
            {
                LivesController.Init(forceLoad);
            }

            LivesText.text = "x " + Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives;
        }

        protected virtual IEnumerator ContinueCoroutine()
        {
            // The life is taken before reading the count, so the text shows what remains; 3 lives
            // become "x 2".
            Ben10GameManager.Instance.Ben10PlayerManager.LoseLives(1);

            var lives = Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives;
            Animator.SetTrigger(LOSE_LIFE_ANIMATION_TRIGGER);
            LivesText.text = "x " + lives;

            yield return new WaitForSeconds(ContinueTime);
            // Zero still counts, so spending the last life continues the level; only a negative
            // count leaves the pop-up open.
            if (Ben10GameManager.Instance.Ben10PlayerManager.Player.Lives >= 0)
            {
                ContinueLevelEnd();
            }

            yield return null;
        }

        public virtual void Retry()
        {
            if (!ContinuePulse)
            {
                // Ignored once a continue is in progress.
                Ben10GameManager.Instance.PopUpManager.Show(4, true);
            }
        }

        public virtual void ContinueLevel()
        {
            if (!ContinuePulse)
            {
                // Set before the coroutine starts so a second tap does nothing.
                ContinuePulse = true;
                StartCoroutine(ContinueCoroutine());
            }
        }

        public virtual void ContinueLevelEnd()
        {
            // The checkpoint is restored and the camera reset before unpausing, and listeners are
            // told before the pop-up closes.
            Ben10GameManager.Instance.ContinueLevelFromCheckPoint();
            RestoreCameraPosition();
            Ben10GameManager.Instance.PauseGame(false);
            if (OnContinueGame != null)
            {
                OnContinueGame();
            }
            ClosePopUp(false);
        }

        public virtual void RestoreCameraPosition()
        {
            // If the main camera has no follow component, the restore is skipped.
            var cameraController = Camera.main.GetComponent<Ben10FollowTarget>();
            if (cameraController != null)
            {
                cameraController.RestorePosition();
            }
        }
    }
}
