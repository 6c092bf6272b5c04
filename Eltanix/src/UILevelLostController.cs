/*
 * Level-lost screen built on the level-complete controller. Init shows the boss image for the
 * level's chapter and pauses the game. Next discards collected chests and rewards before returning
 * to the map, and closing a store purchase pop-up retries the level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Eltanix
{
    public class UILevelLostController : UILevelCompleteController
    {
        public List<GameObject> BossImages;

        #region OverrideMethods
        public override void BindEvents()
        {
            base.BindEvents();
            UIStoreItemBuySuccess.OnItemBuySuccessClosed += UIStoreItemBuySuccess_OnItemBuySuccessClosed;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
            UIStoreItemBuySuccess.OnItemBuySuccessClosed -= UIStoreItemBuySuccess_OnItemBuySuccessClosed;
        }

        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);

            if (BossImages != null && BossImages.Count > 0)
            {
                // The chapter number is used directly as an index, so BossImages needs an entry at
                // each chapter index.
                BossImages[Ben10GameManager.Instance.Ben10LevelManager.GetLevel(LevelId).Chapter].SetActive(true);
            }

            Ben10GameManager.Instance.PauseGame(true);
        }

        public override void Next()
        {
            // Chests and rewards gathered in the lost run are dropped before leaving.
            Ben10GameManager.Instance.ChestManager.CleanRewardList();
            Ben10GameManager.Instance.Ben10ScoreManager.RemoveChestsCollected();
            //go to map
            GoToMap();
        }

        public override void Retry()
        {
            base.Retry();
        }
        #endregion

        /// <summary>
        /// After a store purchase pop-up closes, the level is retried.
        /// </summary>
        protected void UIStoreItemBuySuccess_OnItemBuySuccessClosed()
        {
            Retry();
        }
    }
}
