/*
 * Initializes whichever of the high score, coins, lives and exp-coin displays are assigned,
 * skipping any left null. It calls Init again with forceLoad true whenever an upgrade purchase or
 * a store item buy finishes.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class UIHUDMenuScoreboardController : UIBaseController
    {
        public UIScoreController HighScore;
        public UICoinsController Coins;
        public UILivesController Lives;
        public UIHardCoinsController ExpCoins;

        #region setup
        public override void InitControllers(bool forceLoad = false)
        {
            if (HighScore != null)
                HighScore.Init(forceLoad);

            if (Coins != null)
                Coins.Init(forceLoad);

            if (Lives != null)
                Lives.Init(forceLoad);

            if (ExpCoins != null)
                ExpCoins.Init(forceLoad);
        }

        public override void BindEvents()
        {
            // Both events are static, so UnBindEvents must remove the same handler or this
            // instance keeps receiving them.
            UIUpgradeItemCompleteController.OnUpgradePurchase += HandleBuyedProduct;
            UIStoreItemDetailsController.OnBuyFinished += HandleBuyedProduct;

            base.BindEvents();
        }

        public override void UnBindEvents()
        {
            UIUpgradeItemCompleteController.OnUpgradePurchase -= HandleBuyedProduct;
            UIStoreItemDetailsController.OnBuyFinished -= HandleBuyedProduct;

            base.UnBindEvents();
        }
        #endregion

        public void HandleBuyedProduct()
        {
            Init(true);
        }
    }
}
