/*
 * Shows HUD icons for three boosters, fading each one in when its booster starts and hiding it
 * when it ends. BindEvents subscribes ActiveBoosterHudImage to
 * Ben10PlayerController.OnBoosterDeactivated, and UnBindEvents removes it, so the two calls should
 * stay paired or the handler runs more than once per event. InitControllers sets the renderer
 * alpha of all three icons to zero, so the first cross-fade starts from transparent. It also hides
 * the booster background on five listed level IDs.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;
using System;

namespace Eltanix
{
    public class UIBoosterController : UIBaseController
    {
        public GameObject BoosterBG;
        public Image CoinMagnetImage;
        public Image OmniChargeImage;
        public Image ShieldImage;

        public override void BindEvents()
        {
            base.BindEvents();
            Ben10PlayerController.OnBoosterDeactivated += ActiveBoosterHudImage;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
            Ben10PlayerController.OnBoosterDeactivated -= ActiveBoosterHudImage;
        }

        public override void InitControllers(bool forceLoad = true)
        {
            // The alpha is set on the canvas renderer, which is the value CrossFadeAlpha tweens.
            // Starting at zero means the first activation fades from invisible to fully opaque
            // over 0.6 seconds.
            OmniChargeImage.canvasRenderer.SetAlpha(0);
            ShieldImage.canvasRenderer.SetAlpha(0);
            CoinMagnetImage.canvasRenderer.SetAlpha(0);
            // When the level ID is null or empty, the background keeps its current active state.
            string gameplayLevelID = Ben10GameManager.Instance.GetCurrentLevelId();
            if (!string.IsNullOrEmpty(gameplayLevelID))
            {
                if (gameplayLevelID.Equals("LVL_0001") ||
                    gameplayLevelID.Equals("LVL_0002") ||
                    gameplayLevelID.Equals("LVL_0003") ||
                    gameplayLevelID.Equals("LVL_0004") ||
                    gameplayLevelID.Equals("LVL_0005"))
                {
                    BoosterBG.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Called with the event's booster ID and state. Only "OmniCharge", "Shield" and
        /// "CoinMagnet" match a case; any other ID is ignored. The final false passed to
        /// CrossFadeAlpha means the fade runs on scaled time, so it slows down or stalls when
        /// Time.timeScale is lowered.
        /// </summary>
        public void ActiveBoosterHudImage(string boosterId, bool active)
        {
            switch (boosterId)
            {
                case "OmniCharge":
                    {
                        if(active)
                        {
                            OmniChargeImage.gameObject.SetActive(true);
                            OmniChargeImage.CrossFadeAlpha(1, 0.6f, false);
                        }
                        else
                        {
                            // Ending a booster turns its object off; a later start turns it back
                            // on before fading the alpha.
                            OmniChargeImage.gameObject.SetActive(false);
                        }
                        break;
                    }
                case "Shield":
                    {
                        if(active)
                        {
                            ShieldImage.gameObject.SetActive(true);
                            ShieldImage.CrossFadeAlpha(1, 0.6f, false);
                        }
                        else
                        {
                            ShieldImage.gameObject.SetActive(false);
                        }
                       break;
                    }
                case "CoinMagnet":
                    {
                        if(active)
                        {
                            CoinMagnetImage.gameObject.SetActive(true);
                            CoinMagnetImage.CrossFadeAlpha(1, 0.6f, false);
                        }
                        else
                        {
                            CoinMagnetImage.gameObject.SetActive(false);
                        }
                        break;
                    }
            }
        }
    }
}
