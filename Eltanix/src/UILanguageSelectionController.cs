using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace Eltanix
{
    /// <summary>
    /// This class is used to set the selection language
    /// </summary>
    public class UILanguageSelectionController : UIWindowController
    {
        /// <summary>
        /// Represent the selector element
        /// </summary>
        public RectTransform Selector;


        /// <summary>
        /// Represent the selector speed
        /// </summary>
        public float SelectorSpeed = 1.0f;

        
        /// <summary>
        /// Represent the linear move flag 
        /// </summary>
        public bool LinearMove = false;

        /// <summary>
        /// Represent the language elements
        /// </summary>
        public List<UILanguageElementController> Languages;

        /// <summary>
        /// Represent the selector target position
        /// </summary>
        protected Vector3 SelectorTargetPosition;

        /// <summary>
        /// Represent the is moving flag
        /// </summary>
        protected bool IsMoving = false;

        public override void Init(bool forceLoad = false)
        {
            base.Init(forceLoad);
        }
        

        /// <summary>
        /// Used to init componentes
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
            // The delay lets the layout settle so the element positions the selector copies are
            // final.
            Invoke("SelectCurrentLanguage", 0.5f);
        }


        /// <summary>
        /// Select the language and execute the moveToSelector action
        /// </summary>
        public void SelectLanguage(int languageInt)
        {
            // Button events pass an int, so the value must match the Language enum order.
            Language language = (Language)languageInt;
            UILanguageElementController languageElement = GetLanguageElement(language);
            // Moves instantly; the animated coroutine path is only reached with instantAction
            // false.
            MoveSelectorToLanguage(languageElement, true);
            ChangeLanguage(language);
        }


        /// <summary>
        /// Select the current languange selected and move the selector to the current language
        /// </summary>
        protected void SelectCurrentLanguage()
        {            
            Language currentLanguage = Ben10GameManager.Instance.LanguageManager.CurrentLanguage;
            UILanguageElementController languageElement = GetLanguageElement(currentLanguage);           
            DeselectAllButtons();
            // Throws when the current language has no element in Languages, since
            // GetLanguageElement returns null.
            languageElement.Select();
            MoveSelectorToLanguage(languageElement, true);
        }
        /// <summary>
        /// Move the selector element to the selected language element
        /// </summary>
        protected void MoveSelectorToLanguage(UILanguageElementController languageElement, bool instantAction = false)
        {
            if (languageElement!=null)
            {
                DeselectAllButtons();
                languageElement.Select();

                // World position is copied, so the selector must share the coordinate space of the
                // elements.
                SelectorTargetPosition = languageElement.transform.position;

                if (instantAction)
                {
                    if (Selector!=null)
                    {
                        Selector.gameObject.SetActive(true);                        
                        Selector.transform.position = SelectorTargetPosition;
                    }
                }else if (!IsMoving)
                {                   
                    IsMoving = true;
                    StartCoroutine(MoveSelectorCoroutine());
                }
            }
        }


        /// <summary>
        /// Change the game language
        /// </summary>
        /// <param name="language">Language of the game</param>
        protected void ChangeLanguage(Language language)
        {
            Ben10GameManager.Instance.LanguageManager.ApplyNewLanguage(language, true);
        }


        /// <summary>
        /// Gets the language element link with the language passed in parameters
        /// </summary>
        /// <param name="language">Language </param>
        protected UILanguageElementController GetLanguageElement(Language language)
        {
            UILanguageElementController languageElement = null;
            // Returns the first matching entry; null when none match or the list is empty.
            if (Languages!=null && Languages.Count>0)
            {
                foreach (var item in Languages)
                {
                    if (item!=null && item.Language == language)
                    {
                        languageElement = item;
                        break;
                    }
                }
            }

            return languageElement;
        }


        /// <summary>
        /// This method will deselect all buttons 
        /// </summary>
        protected void DeselectAllButtons()
        {
            if (Languages != null && Languages.Count > 0)
            {
                foreach (var item in Languages)
                {
                    // Items are not null-checked here, unlike GetLanguageElement.
                    item.Deselect();
                }
            }
        }




        #region Coroutines


        /// <summary>
        /// This coroutine will move the selector to the target selector position
        /// </summary>
        protected IEnumerator MoveSelectorCoroutine()
        {
            bool IsFinished = false;

            while (!IsFinished)
            {
                Vector3 selectorPos = Selector.transform.position;
                //lets check if we are near to the target
                if (Vector3.Distance(SelectorTargetPosition, selectorPos) < 0.3f)
                {
                    Selector.transform.position = SelectorTargetPosition;
                    IsFinished = true;
                }
                else
                {                   
                    Vector3 moveAmount = Vector3.zero;
                    if (LinearMove)
                    {
                        // Linear movement is constant at SelectorSpeed units per second.
                        moveAmount = ((SelectorTargetPosition - selectorPos).normalized * Time.deltaTime * SelectorSpeed);                        
                    }
                    else
                    {
                        // Eased movement covers a share of the remaining distance each frame,
                        // slowing as it closes in.
                        moveAmount = ((SelectorTargetPosition - selectorPos) * Time.deltaTime * SelectorSpeed);
                    }

                    Selector.transform.position += moveAmount;
                }

                yield return new WaitForEndOfFrame();
            }

            // Cleared only after arrival so new selections can start a fresh coroutine.
            IsMoving = false;

            yield return null;
        }
        #endregion
    }
}
