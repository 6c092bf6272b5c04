/*
 * Collectible item that sets the experience manager's item percentage from its data. When the
 * effect is disabled, it sets that percentage back to 0 before destroying its own game object.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    /// <summary>
    /// Experience collectible class.
    /// </summary>
    public class ExperienceCollectibleItem : GameCollectibleItem
    {
        #region public
        public ExperienceCollectibleItem ()
        {
        }

        public override void UseItem()
        {
            if (this.Data != null) {
                ExperienceManager.Instance.SetExperienceItemPrecentage(this.Data.Percentage);
            }
        }

        public override void DisableItemEffect()
        {
            ExperienceManager.Instance.SetExperienceItemPrecentage(0);
            base.DisableItemEffect();
            Object.Destroy(this.gameObject);
        }
        #endregion

    }
}
