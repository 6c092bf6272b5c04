/*
 * Display row that copies its name, value text and image from its three properties when
 * InitControllers runs, so the properties must be set before initialising; unassigned widgets are
 * skipped.
 */
using ElvaLia;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    public class UIExperienceElement : UIBaseController
    {
        public string ElementNameText { get; set; }
        /// <summary>
        /// UIExperienceController fills this with the experience amount, for example "+ 2
        /// Experience".
        /// </summary>
        public string ElementValueText { get; set; }
        public Sprite ElementValueSprite { get; set; }

        public Text ElementName;
        public Text ElementValue;
        public Image ElementImage;

        public override void InitControllers(bool forceLoad = false)
        {
            if (ElementName != null)
            {
                ElementName.text = ElementNameText;
            }

            if (ElementValue != null)
            {
                ElementValue.text = ElementValueText;
            }

            if (ElementImage != null)
            {
                ElementImage.sprite = ElementValueSprite;
            }
        }
    }
}
