/*
 * Collectible item that passes its data's percentage to the transformation manager as item
 * recharge time, and destroys its own game object when its effect is disabled.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    /// <summary>
    /// Recharge time collectible class.
    /// </summary>
    public class RechargeTimeCollectibleItem : GameCollectibleItem
    {
        #region public
        public RechargeTimeCollectibleItem ()
        {
        }

        public override void UseItem()
        {
            if (this.Data != null) {
                Ben10GameManager.Instance.TransformationManager.UseItemRechargeTime(this.Data.Percentage);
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
