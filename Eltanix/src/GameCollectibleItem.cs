/*
 * Base for collectible items: Init loads the item data from ItemsManager by Id, then calls
 * UseItem, which subclasses override. Here both UseItem and DisableItemEffect do nothing.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    /// <summary>
    /// Game collectible item class.
    /// </summary>
    public class GameCollectibleItem : GameItem
    {
        #region public
        public GameCollectibleItem ()
        {
        }

        public override void Init()
        {
            this.Data = ItemsManager.Instance.GetItem(Id);
            this.UseItem();
        }

        public override void DisableItemEffect()
        {

        }

        public override void UseItem()
        {

        }
        #endregion
    }
}
