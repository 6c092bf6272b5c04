/*
 * Drives the upgrade popup for either the Omnitrix or one alien. A caller stores the target in
 * static fields through SetOmnitrixUpgrade or SetAlienUpgrade before the popup opens.
 * InitControllers and BuyUpgrade both choose the Omnitrix path when Omnitrix is set and the alien
 * path otherwise. The price in hard coins is the missing experience divided by 100. Buying charges
 * that price, grants the missing experience, raises the level, shows the upgrade-complete popup,
 * and Exit clears both targets.
 */
using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIUpgradeItemDetailsController : UIWindowController
	{
		public const string TITLE_UPGRADE_OMNITRIX_KEY = "UPGRADE_OMNITRIX_TITLE";
		public const string TITLE_UPGRADE_ALIEN_KEY = "UPGRADE_ALIEN_TITLE";
		
		public const string DESCRIPTION_UPGRADE_OMNITRIX_KEY = "UPGRADE_OMNITRIX_DESCRIPTION_TITLE";
		public const string DESCRIPTION_UPGRADE_ALIEN_KEY = "UPGRADE_ALIEN_DESCRIPTION_TITLE";
		
		public static event Action OnStoreOpen;

		public Text TitleText;
		public Text CardPriceText;
		public Text ButtonPriceText;
		
		public Text ItemDescriptionText;
		public Image ItemImage;
		
		public Button ButtonBuy;
		public Button ButtonGoToStore;

		/// <summary>
		/// Holds the last computed price that is shown on the card and the button.
		/// </summary>
		protected float ExpNeeded;

		/// <summary>
		/// These static fields are shared by every instance and stay set until Exit clears Omnitrix
		/// and Alien.
		/// </summary>
		protected static UIOmnitrixController Omnitrix;
		protected static OmnitrixLevelData NextOmnitrixLevelData;
		
		protected static UIHUDTeamMember Alien;
		protected static CharacterLevelData NextCharacterLevelData;
		
		public override void InitControllers(bool forceLoad = false)
		{
			base.InitControllers(forceLoad);
			
			if(Omnitrix != null)
			{
				FillScreenToUpgradeOmnitrix();
			}
			else
			{
				// The alien path has no null guard, so Alien and NextCharacterLevelData must be
				// set when Omnitrix is null.
				FillScreenToUpgradeAlien();
			}
		}

		protected virtual void FillScreenToUpgradeOmnitrix()
		{
			if(Omnitrix != null && Omnitrix.OmnitrixLevelData != null)
			{
				// The buy state depends on whether the player's hard coins are at least the price.
				SetButtons(Ben10GameManager.Instance.Ben10PlayerManager.Player.HardCoins >= OmnitrixExpNeededToUpgrade());

				ExpNeeded = OmnitrixExpNeededToUpgrade();

				if(CardPriceText != null)
				{
					CardPriceText.text = ExpNeeded.ToString();
				}

				if (ButtonPriceText != null)
				{
					ButtonPriceText.text = ExpNeeded.ToString();
				}

				if (TitleText != null)
				{
					Singleton<Ben10LanguageManager>.Instance.ChangeTextValueByTextId(TITLE_UPGRADE_OMNITRIX_KEY, TitleText, true);
				}
				
				if(ItemDescriptionText != null)
				{
					string text = Ben10GameManager.Instance.LanguageManager.GetTextValue(DESCRIPTION_UPGRADE_OMNITRIX_KEY);
					// The description format receives the level number of the next Omnitrix level.
					string newText = string.Format(text, NextOmnitrixLevelData.Level.ToString());
					Ben10GameManager.Instance.LanguageManager.ChangeTextValue(newText, ItemDescriptionText);
				}
				
				if (ItemImage != null)
				{
					ItemImage.overrideSprite = Singleton<SpriteProvider>.Instance.GetAtlasSprite(SpriteAtlas.HUD, "Omnitrix_Portrait");
				}
			}
		}

		protected virtual void FillScreenToUpgradeAlien()
		{
			SetButtons(Ben10GameManager.Instance.Ben10PlayerManager.Player.HardCoins >= AlienExpNeededToUpgrade());
			ExpNeeded = AlienExpNeededToUpgrade();
			
			if(CardPriceText != null)
			{
				CardPriceText.text = ExpNeeded.ToString();
			}
			
			if (ButtonPriceText != null)
			{
				ButtonPriceText.text = ExpNeeded.ToString();
			}
			
			if (TitleText != null)
			{
				Singleton<Ben10LanguageManager>.Instance.ChangeTextValueByTextId(TITLE_UPGRADE_ALIEN_KEY, TitleText, true);
			}
			
			if(ItemDescriptionText != null)
			{
				string text = Ben10GameManager.Instance.LanguageManager.GetTextValue(DESCRIPTION_UPGRADE_ALIEN_KEY);
				string newText = string.Format(text, NextCharacterLevelData.Level.ToString());
				Ben10GameManager.Instance.LanguageManager.ChangeTextValue(newText, ItemDescriptionText);
			}
			
			if (ItemImage != null)
			{
				ItemImage.overrideSprite = Ben10GameManager.Instance.CharacterAvatarManager.GetAvatar(Alien.CharacterDataId, CharacterAvatarType.HUD);
			}
		}

		/// <summary>
		/// When affordable, the buy button is enabled with a white tint and white prices. Otherwise
		/// it is disabled and greyed, the prices turn red, and the go-to-store button appears.
		/// </summary>
		protected virtual void SetButtons (bool canPurchase)
		{
			if (ButtonBuy != null) 
			{
				ButtonBuy.enabled = canPurchase;
				if (canPurchase) 
				{
					ButtonBuy.GetComponent<Image> ().color = Color.white;
				} 
				else 
				{
					ButtonBuy.GetComponent<Image> ().color = Color.grey;
				}
			}
					
			if (ButtonPriceText != null) 
			{
				if (canPurchase) 
				{
					ButtonPriceText.color = Color.white;
				} 
				else 
				{
					ButtonPriceText.color = Color.red;
				}
			}

			if(CardPriceText != null)
			{
				if(canPurchase)
				{
					CardPriceText.color = Color.white;
				}
				else
				{
					CardPriceText.color = Color.red;
				}
			}

			if (ButtonGoToStore != null) 
			{
				ButtonGoToStore.gameObject.SetActive (!canPurchase);
			}
		}

		public virtual void BuyUpgrade()
		{
			if(Omnitrix != null)
			{
				BuyOmnitrixUpgrade();
			}
			else
			{
				BuyAlienUpgrade();
			}
		}

		protected virtual void BuyOmnitrixUpgrade()
		{
			if(Omnitrix.OmnitrixLevelData != null && Omnitrix.PlayerOmnitrixLevelData != null)
			{
				// The coins are charged at the computed price and the full missing experience is
				// granted.
				Ben10GameManager.Instance.Ben10StoreManager.BuyImprovement(OmnitrixExpNeededToUpgrade());
				// The granted experience is the full gap to the next level, not the coin price
				// times 100. Going up a level then applies the stored next-level data.
				Ben10GameManager.Instance.OmnitrixManager.AddExperience((int) (Omnitrix.OmnitrixLevelData.ExpToNextLevel - Omnitrix.PlayerOmnitrixLevelData.Exp));
				Ben10GameManager.Instance.OmnitrixManager.GoUpLevel(NextOmnitrixLevelData, Omnitrix.OmnitrixId);
				
				List<string> charactersUpgraded = new List<string>();
				// The complete popup receives "Omnitrix" as the upgraded name; the alien path
				// passes the alien's id instead.
				charactersUpgraded.Add("Omnitrix");
				UIUpgradeItemCompleteController.SetCharactersUpgradeList(charactersUpgraded, false);
				ShowPopUp((int) Ben10PopUpManager.PopUpType.UpgradeItemComplete, true);
				// Exit runs after the complete popup is queued; it clears the targets and closes
				// this popup.
				Exit();
			}
		}

		protected virtual void BuyAlienUpgrade()
		{
			if(Alien != null && NextCharacterLevelData != null)
			{
				Ben10GameManager.Instance.Ben10StoreManager.BuyImprovement(AlienExpNeededToUpgrade());
				Ben10GameManager.Instance.Ben10CharacterManager.AddExperience((int) (Alien.CharacterLevelData.ExpToNextLevel - Alien.PlayerCharacterLevelData.Exp), Alien.CharacterDataId);
				Ben10GameManager.Instance.Ben10CharacterManager.GoUpLevel(NextCharacterLevelData, Alien.CharacterDataId);

				List<string> charactersUpgraded = new List<string>();
				charactersUpgraded.Add(Alien.CharacterDataId);
				UIUpgradeItemCompleteController.SetCharactersUpgradeList(charactersUpgraded, false);
				ShowPopUp((int) Ben10PopUpManager.PopUpType.UpgradeItemComplete, true);
				Exit();
			}
		}

		/// <summary>
		/// Clearing both targets means the next opening uses only whichever one is set afterwards.
		/// </summary>
		public virtual void Exit()
		{
			Omnitrix = null;
			Alien = null;
			ClosePopUp(false);
		}

		public void OpenStore()
		{
			// Raises the static store event; with no listeners the button does nothing.
			if (OnStoreOpen != null)
			{
				OnStoreOpen();
			}
		}
		
		/// <summary>
		/// This must be called before the popup opens. While Omnitrix is non-null, it takes
		/// precedence over any alien target.
		/// </summary>
		public static void SetOmnitrixUpgrade(UIOmnitrixController _omnitrix, OmnitrixLevelData _nextOmnitrixLevelData)
		{
			Omnitrix = _omnitrix;
			NextOmnitrixLevelData = _nextOmnitrixLevelData;
		}
		
		public static void SetAlienUpgrade(UIHUDTeamMember _alien, CharacterLevelData _nextCharacterLevelData)
		{
			Alien = _alien;
			NextCharacterLevelData = _nextCharacterLevelData;
		}
		
		public int AlienExpNeededToUpgrade()
		{
			// The cast applies to the difference before the integer division. For example,
			// ExpToNextLevel 1250 and Exp 300 give 950 / 100 = 9 coins.
			return (int) (Alien.CharacterLevelData.ExpToNextLevel - Alien.PlayerCharacterLevelData.Exp) / 100;
		}
		
		public int OmnitrixExpNeededToUpgrade()
		{
			// The same formula as for aliens: a gap of 199 costs 1 coin and a gap under 100 costs
			// 0.
			return (int) (Omnitrix.OmnitrixLevelData.ExpToNextLevel - Omnitrix.PlayerOmnitrixLevelData.Exp) / 100;
		}
	}
}
