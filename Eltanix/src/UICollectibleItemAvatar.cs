/*
 * Shows one collectible item slot with an icon, a usage count and an equipped marker, all driven
 * by the CollectibleItemData assigned from outside. InitControllers refreshes this view and
 * applies the sprite given earlier through SetSprite, so SetSprite has to be called before
 * initialization for the avatar to change. Team selection events rerun the refresh and toggle the
 * ImageOn marker, so that only the slot whose item ID matches shows as equipped.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;

namespace Eltanix
{
    public class UICollectibleItemAvatar : UIBaseController
    {
        public Image Avatar;
        public Image Background;
        public Image Image;
        public Image ImageOn;
        public Text AmountCounter;


        protected int Amount;
        protected Sprite Sprite;

        public PlayerCollectibleItemData CollectibleItemData { get; set; }

        public override void InitControllers(bool forceLoad = false)
        {
            InitItemsData();
            if(Avatar != null && Sprite != null)
            {
                Avatar.overrideSprite = Sprite;
            }
        }

        public void CheckInventory()
        {
        }

        #region bindings
        public override void BindEvents()
        {
            UIHUDTeamSelectionController.OnItemSelected += InitItemsData;
            UIHUDTeamSelectionController.OnChangeItemSelected += UIHUDTeamSelectionController_OnChangeItemSelected;
            UIHUDTeamSelectionController.OnTeamMemberSelected += UIHUDTeamSelectionController_OnTeamMemberSelected;
            base.BindEvents();
        }

        public override void UnBindEvents()
                {  
                    UIHUDTeamSelectionController.OnItemSelected -= InitItemsData;
            UIHUDTeamSelectionController.OnChangeItemSelected -= UIHUDTeamSelectionController_OnChangeItemSelected;
            UIHUDTeamSelectionController.OnTeamMemberSelected -= UIHUDTeamSelectionController_OnTeamMemberSelected;
                    base.UnBindEvents();
                }

        #endregion
        protected virtual void InitItemsData()
        {
            if(CollectibleItemData != null)
            {
                // Alpha keeps its current value unless the item has usages left or is equipped, in
                // which case it becomes fully opaque. This method never lowers it.
                float alpha = Image.color.a;

                if(CollectibleItemData.MaxUsages > 0 || this.CollectibleItemData.IsEquipped)
                {
                    alpha = 1f;
                }
                Image.color = new Color(Image.color.r, Image.color.g, Image.color.b, alpha);
                // Image and AmountCounter are used without null checks, so both must be assigned
                // whenever CollectibleItemData is set. For MaxUsages 3 the counter reads "x3".
                AmountCounter.gameObject.SetActive(true);
                AmountCounter.text = "x" + CollectibleItemData.MaxUsages.ToString();
            }
        }
        
        public void SetSprite(Sprite newSprite)
        {
            Sprite = newSprite;
        }

        #region handlers
        /// <summary>
        /// Every avatar receives this event. The one whose item ID matches takes the new equipped
        /// state, and all others switch their marker off. The data refresh at the end runs even
        /// when no data or marker is set.
        /// </summary>
        private void UIHUDTeamSelectionController_OnChangeItemSelected(string itemID, string characterID, bool equiped)
        {
            if(CollectibleItemData != null && ImageOn != null)
            {
                if (CollectibleItemData.Id == itemID)
                {
                    CollectibleItemData.IsEquipped = equiped;
                    ImageOn.gameObject.SetActive(equiped);
                }
                else
                {
                    ImageOn.gameObject.SetActive(false);
                }
            }

            InitItemsData();
        }

        private void UIHUDTeamSelectionController_OnTeamMemberSelected(string itemID)
        {
            // A team member change is treated as an item change with no character ID, equipped
            // whenever the item ID is non-empty. An empty ID therefore turns the marker off on
            // every avatar.
            UIHUDTeamSelectionController_OnChangeItemSelected(itemID, string.Empty, !string.IsNullOrEmpty(itemID));
        }

        #endregion
    }
}
