/*
 * Shows one store entry. Init resolves the entry's StoreItemData, keeping it if already assigned
 * or else fetching it by ItemId, then picks a sprite from the Sprites list by index.
 * InitControllers writes the sprite, the localized title and description, the prices and the
 * amount into whichever fields are assigned. The soft price is checked against the player's soft
 * coins: the price text is tinted, and the Button on Image is turned on or off.
 */
namespace Eltanix
{
	using System.Collections.Generic;
	using ElvaLia;
	using UnityEngine;
	using UnityEngine.UI;

	public class UIStoreItem : UIBaseController 
	{
		public string ItemId;
		public Text Title;
		public Text Description;
		public Image Image;
		public Text SoftPrice;
		public Text HardPrice;
		public Text Amount;

		public List<Sprite> Sprites;

		public UIWindowController ParentController;

		/// <summary>
		/// Category and details controllers assign this before Init. When it is null, InitData
		/// looks it up by ItemId.
		/// </summary>
		public StoreItemData StoreItemData 
		{
			get;
			set;
		}

		/// <summary>
		/// Shown as the soft price when PriceString is empty and Price equals 1.
		/// </summary>
		protected const string NULL_PRICE_STRING = "N/A";

		protected Sprite ItemImageSprite;

		protected bool Owned;
		protected bool OfferEnabled;

		public override void Init(bool forceLoad = false)
		{
			if(!IsInitialized || forceLoad)
			{
				InitData();
                // Must follow InitData because it reads StoreItemData.ModelPath.
                LoadSpritesParche();
			}

			// Called even when already initialized, unlike the guarded data loading above.
			base.Init(forceLoad);
		}

		public override void InitControllers(bool forceLoad = false)
		{
			if(Image != null && ItemImageSprite != null)
			{
				Image.overrideSprite = ItemImageSprite;
			}

			if(StoreItemData != null)
			{
				if(Title != null)
				{
					Ben10GameManager.Instance.LanguageManager.ChangeTextValueByTextId(StoreItemData.Name, Title, true);
				}
				if(Description != null)
				{
					string localizedString = Ben10GameManager.Instance.LanguageManager.GetTextValue(StoreItemData.Description);

					// The localized description is a format string whose {0} receives Amount. For
					// example, "Get {0} coins" with Amount 500 becomes "Get 500 coins".
					string formattedString = string.Format(localizedString, StoreItemData.Amount);

                    Ben10GameManager.Instance.LanguageManager.ChangeTextValue(formattedString,Description, false);

				}
				UpdatePrices();

				if(HardPrice != null)
				{
					HardPrice.text = StoreItemData.HardPrice.ToString();
				}
				if(Amount != null)
				{
					// For example, Amount 500 shows "+500".
					Amount.text = "+" + StoreItemData.Amount.ToString();
				}
				Owned = StoreItemData.Owned;
			}
		}

		public void SelectItemInfo()
		{
			if(ParentController != null)
			{
				// Records the selection by ItemId, then opens pop-up 14 through the parent window.
				// Without a parent, nothing happens.
				Ben10StoreManager.Instance.SelectItem(ItemId, false);
				ParentController.ShowPopUp(14, false);
			}
		}
        protected void LoadSpritesParche()
        {
            // ModelPath is read as an index into Sprites, so "2" selects Sprites[2]. Non-numeric
            // text makes int.Parse throw. An index at or past Sprites.Count leaves ItemImageSprite
            // unchanged, and a negative index passes the check and then fails in the indexer.
            if (!string.IsNullOrEmpty(StoreItemData.ModelPath))
            {
                int spriteToLoad = int.Parse(StoreItemData.ModelPath);
                if (spriteToLoad< Sprites.Count)
                {
                    Sprite sprite = Sprites[spriteToLoad];

                    if (sprite != null)
                    {
                        ItemImageSprite = sprite;
                    }
                }
            }
        }

		/// <summary>
		/// Treats ModelPath as a Resources path instead of an index. Init calls LoadSpritesParche,
		/// not this method.
		/// </summary>
		protected void LoadSprites()
		{
			if(!string.IsNullOrEmpty(StoreItemData.ModelPath))
			{
				string imagePath = StoreItemData.ModelPath.ToString();

				Sprite sprite = Resources.Load<Sprite>(imagePath);

				if(sprite != null)
				{
					ItemImageSprite = sprite;
				}
			}
		}

		protected virtual void InitData()
		{
			if(StoreItemData == null)
			{
				StoreItemData = Ben10GameManager.Instance.Ben10StoreManager.GetItem(ItemId);
			}
		}

		protected virtual void UpdatePrices()
		{
			if(SoftPrice != null)
			{
				if(!string.IsNullOrEmpty(StoreItemData.PriceString))
				{
					SoftPrice.text = StoreItemData.PriceString;
				}
				else 
				{
					// With no PriceString, Price 1 shows N/A and any other price shows its number,
					// for example 250 shows "250".
					SoftPrice.text = StoreItemData.Price == 1? NULL_PRICE_STRING : StoreItemData.Price.ToString();
				}

				// With 100 soft coins and Price 250, the text turns red and the Button is
				// disabled. At 250 coins or more, the text is white and the Button is enabled.
				// Image is used without a null check, so it must be assigned whenever SoftPrice
				// is.
				if(Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player.SoftCoins < StoreItemData.Price)
				{
					SoftPrice.color = Color.red;

                    if (Image.GetComponent<Button>() != null)
                    {
                        Image.GetComponent<Button>().enabled = false;
                    }
				}
				else 
				{
					SoftPrice.color = Color.white;
                    if (Image.GetComponent<Button>() != null)
                    {
                        Image.GetComponent<Button>().enabled = true;
                    }
				}
			}
		}
	}
}
