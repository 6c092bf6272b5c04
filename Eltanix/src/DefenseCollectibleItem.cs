/*
 * Collectible item that adds its data's quantity, not a percentage, to the character as defense
 * points. It destroys its game object when the effect is disabled.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    /// <summary>
    /// Defense collectible class.
    /// </summary>
    public class DefenseCollectibleItem : GameCollectibleItem
    {
        #region public
        public DefenseCollectibleItem ()
        {
        }

        public override void UseItem()
        {
            if (this.Data != null) {
                Ben10GameManager.Instance.Ben10CharacterManager.AddDefensePointsToCharacter(this.Data.Quantity);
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
