/*
 * Collectible item that passes its data's percentage to the current character's special skill as a
 * freeze time, and destroys its own game object once the item's effect is disabled.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    /// <summary>
    /// Attack collectible class.
    /// </summary>
    public class AttackCollectibleItem : GameCollectibleItem
    {
        #region public
        public AttackCollectibleItem ()
        {
        }

        public override void UseItem()
        {
            if (this.Data != null) {
                Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter.SpecialSkill.SetFreezeTime(this.Data.Percentage);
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
