using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is used to manager the language element
    /// </summary>
    public class UILanguageElementController : UIWindowController
    {
        /// <summary>
        /// Represent a references to a language
        /// </summary>
        public Language Language;

        /// <summary>
        /// Reference to the bg image
        /// </summary>
        public Image BGImage;

        /// <summary>
        /// Reference to the checker element
        /// </summary>
        public RectTransform Checker;

        /// <summary>
        /// Applied as overrideSprite, so the image's own sprite is kept and comes back if the
        /// override is cleared.
        /// </summary>
        public Sprite SelectedSprite;

        public Sprite DeSelectedSprite;
        

        public override void Init(bool forceLoad = false)
        {
           
            base.Init(forceLoad);
        }
        

        /// <summary>
        /// Used to init componentes
        /// </summary>
        public override void InitControllers(bool forceLoad = false)
        {
        }


        public void Select()
        {
            if (BGImage!=null)
            {
                // Select and Deselect are mirror images; keep them in step when adding visuals.
                BGImage.overrideSprite = SelectedSprite;
            }

            if (Checker!=null)
            {
                Checker.gameObject.SetActive(true);
            }
        }

        public void Deselect()
        {
            if (BGImage != null)
            {
                BGImage.overrideSprite = DeSelectedSprite;
            }

            if (Checker != null)
            {
                Checker.gameObject.SetActive(false);
            }
        }
    }
}
