/*
 * Drives one booster slot in the booster selection window. ConfigBooster reads the player's stock
 * for BoosterId. With stock, it shows the "x" count and marks the slot available. Without stock,
 * it shows the store price, in red when the price is unknown or above the player's soft coins.
 * SetActive toggles selection and the localized description for available slots; for unavailable
 * ones it selects the item in the store and opens popup 14, closing the parent window first if
 * there is one. The slot refreshes on enable and after any finished purchase, and the booster
 * tutorial can force-select it.
 */
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIHUDBoosterComponent : UIBaseController
    {
        public string DESCRIPTION_KEY = string.Empty;
        /// <summary>
        /// Shown in place of a price when the store has no item for BoosterId or the item's price
        /// is negative.
        /// </summary>
        private const string BoostersPrice = "N/A";

        public string BoosterId;
        public GameObject SelectedEffect; 
        public GameObject PrizeContainer; 
        public GameObject AmountContent;
        public Text Amount; 
        public Text Prize;
        public Text DescriptionText;

        public bool IsAvailable;
        public bool IsSelected;

        /// <summary>
        /// Set by UIHUDBoostersController.InitControllers. When it is null, SetActive shows the
        /// purchase popup through the popup manager directly.
        /// </summary>
        public UIHUDBoostersController ParentController;

        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);

            ConfigBooster();
        }

        public override void InitControllers(bool forceLoad = false)
        {
            DescriptionText.text = string.Empty;
        }
    
        protected override void OnEnable()
        {
            base.OnEnable();

            ConfigBooster();
        }
    
        public override void BindEvents()
        {
            base.BindEvents();

            UITutorialBooster.OnSelectBoosterTutorial += HandleOnSelectBoosterTutorial;
            Ben10StoreManager.OnFinishedBuy += HandleOnFinishedBuy;
        }

        public override void UnBindEvents()
        {
            base.UnBindEvents();

            UITutorialBooster.OnSelectBoosterTutorial -= HandleOnSelectBoosterTutorial;
            Ben10StoreManager.OnFinishedBuy -= HandleOnFinishedBuy;
        }

        public virtual void ConfigBooster()
        {
            PlayerBoosterData boosterData = Ben10GameManager.Instance.PlayerManager.GetPlayerBooster(BoosterId);
            // A null record and an amount of zero are both treated as out of stock.
            if (boosterData != null && boosterData.Amount > 0)
            {
                if (AmountContent != null)
                {
                    AmountContent.SetActive(true);
                }

                if (PrizeContainer != null)
                {
                    PrizeContainer.SetActive(false);
                }


                if (Amount != null)
                {
                    Amount.text = "x" + boosterData.Amount;
                }

                IsAvailable = true;
            }
            else
            {
                if (AmountContent != null)
                {
                    AmountContent.SetActive(false);
                }

                if (PrizeContainer != null)
                {
                    PrizeContainer.SetActive(true);
                }


                if (Prize != null)
                {
                    StoreItemData storeItem = Ben10GameManager.Instance.Ben10StoreManager.GetItem(BoosterId);
                    // -1 marks an unknown price, which the color check below always shows in red.
                    int price = -1;
                    if (storeItem != null && storeItem.Price >= 0)
                    {
                        // The float price is truncated, so 12.9 becomes 12.
                        price = (int)storeItem.Price;
                        Prize.text = price.ToString();
                    }
                    else
                    {
                        Prize.text = BoostersPrice;
                    }
                    // White only for a known price the player can pay. A price of 50 is red with
                    // 40 soft coins and white with 60.
                    Prize.color = (price >= 0 && Ben10GameManager.Instance.Ben10PlayerManager.Ben10Player.SoftCoins >= price) ? Color.white : Color.red;
                }

                IsAvailable = false;
            }
        }

        /// <summary>
        /// Toggles this slot's selection; it does not change the GameObject's active state. The
        /// parent's UseBoosters consumes every slot whose IsSelected is true at that moment.
        /// </summary>
        public virtual void SetActive()
        {
            if (IsAvailable)
            {
                if (IsSelected)
                {
                    IsSelected = false;
                }
                else
                {
                    IsSelected = true;
                }

                SelectedEffect.SetActive(IsSelected);

                if (IsSelected)
                {
                    if (DescriptionText != null && !string.IsNullOrEmpty(DESCRIPTION_KEY))
                    {
                        string text = Singleton<Ben10LanguageManager>.Instance.GetTextValue(DESCRIPTION_KEY);
                        Singleton<Ben10LanguageManager>.Instance.ChangeTextValue(text,DescriptionText,true);
                    }
                }
                else
                {
                    DescriptionText.text = string.Empty;
                }
            }
            else
            {
                if (ParentController != null)
                {
                    // The parent window closes with animation. In the callback, IsDisplayed is set
                    // to true, which makes the parent's next InitControllers reopen the selection
                    // after one second. The store item is then selected and popup 14 is shown.
                    ParentController.Close(false, (uiController) => {
                        ParentController.IsDisplayed = true;
                        ParentController.gameObject.SetActive(false);
                        Ben10StoreManager.Instance.SelectItem(BoosterId,false);
                        ParentController.ShowPopUp(14,false);
                    });
                }
                else
                {
                    Ben10StoreManager.Instance.SelectItem(BoosterId,false);
                    Ben10GameManager.Instance.PopUpManager.Show(14,false);
                }
            }
        }

        protected virtual void HandleOnFinishedBuy(string itemId, bool success)
        {
            // Any finished purchase, of any item and whether it succeeded or not, re-runs Init
            // with forceLoad true. That calls ConfigBooster again to refresh the count and the
            // price.
            Init(true);
        }

        protected virtual void HandleOnSelectBoosterTutorial(string boosterId)
        {
            if (!string.IsNullOrEmpty(boosterId) && !string.IsNullOrEmpty(BoosterId) && BoosterId.Equals(boosterId))
            {
                // Forcing availability lets the tutorial select this slot even when the player
                // owns none of it. An already selected slot is left alone, because SetActive would
                // deselect it.
                IsAvailable = true;

                if (!IsSelected)
                {
                    SetActive();
                }
            }
        }
    }
}
