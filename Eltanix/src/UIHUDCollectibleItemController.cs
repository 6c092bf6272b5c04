/*
 * Shows a character's first inventory item while a transformation lasts. On transformation start,
 * it looks up the player's record for that character. When the inventory is not empty, it plays
 * the "in" trigger, shows ItemImage and sets it to the item's sprite from the items atlas. On
 * transformation end, it plays "out" and hides the image. Both handlers ignore a null character.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIHUDCollectibleItemController : UIWindowController 
    {
        protected const string ANIM_TRIGGER_IN = "in";
        protected const string ANIM_TRIGGER_OUT = "out";
        
        public Image ItemImage;
        
        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);
        }

        public override void InitControllers(bool forceLoad = false) 
        {

        }

        public override void BindEvents()
        {
            base.BindEvents();
            TransformationManager.OnTransformationStart += HandleOnTransformationStart;
            TransformationManager.OnTransformationEnds += HandleOnTransformationEnds;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();
            TransformationManager.OnTransformationStart -= HandleOnTransformationStart;
            TransformationManager.OnTransformationEnds -= HandleOnTransformationEnds;
        }

        protected virtual void HandleOnTransformationStart(GameCharacter character)
        {
            if (character != null)
            {
                // Only inventory[0] is shown. An empty or null inventory leaves the HUD as it is.
                List<string> inventory = Ben10GameManager.Instance.Ben10PlayerManager.GetPlayerCharacter(character.Id).Inventory;

                if (inventory != null && inventory.Count > 0)
                {
                    ShowContainer(true);

                    ItemData item = Singleton<ItemsManager>.Instance.GetItem(inventory[0]);
                    SetItemEquipableImage(item);
                }
            }
        }

        protected virtual void HandleOnTransformationEnds(GameCharacter character)
        {
            if (character != null)
            {
                ShowContainer(false);
            }
        }
        
        protected void ShowContainer(bool show)
        {
            if (!show)
            {
                if (Animator != null)
                {
                    // Enabling the animator before setting the trigger lets the trigger play even
                    // if the animator was switched off.
                    Animator.enabled = true;
                    Animator.SetTrigger(ANIM_TRIGGER_OUT);
                }

                // The image is hidden at once rather than after the "out" animation.
                ItemImage.gameObject.SetActive(false);
            }
            else
            {
                if (Animator != null)
                {
                    Animator.enabled = true;
                    Animator.SetTrigger(ANIM_TRIGGER_IN);
                }

                ItemImage.gameObject.SetActive(true);
            }
        }

        public virtual void SetItemEquipableImage(ItemData item)
        {
            // ImagePath names the sprite inside the Items atlas of the sprite provider.
            ItemImage.overrideSprite = Singleton<SpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.Items, item.ImagePath);
        }

    }
}
