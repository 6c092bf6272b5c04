/*
 * Collectible item that hands its data's percentage to the score manager as the item coin
 * multiplier, and destroys its own game object when the effect is disabled.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    /// <summary>
    /// Coins collectible class.
    /// </summary>
    public class CoinsCollectibleItem : GameCollectibleItem
    {
        #region public
        public CoinsCollectibleItem ()
        {
        }

        public override void UseItem()
        {
            if (this.Data != null) {
                Ben10GameManager.Instance.Ben10ScoreManager.SetItemCoinMultiplier(this.Data.Percentage);
            }
        }

        public override void DisableItemEffect()
        {
            base.DisableItemEffect();
            Object.Destroy(this.gameObject);
        }
        #endregion

    }
}
