using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
    /// <summary>
    /// This class is a UILives mission controller
    /// </summary>
    public class UILivesMissionController : UIMissionController
    {        
        public string LiveTextValueId;

        public string CoinsTextValueId;

        /// <summary>
        /// Relate the coins text value
        /// </summary>
        public Text CoinsText;


        /// <summary>
        /// Load the mission
        /// </summary>
        public override void LoadMission()
        {         
            string liveTextValue = Ben10GameManager.Instance.LanguageManager.GetTextValue(LiveTextValueId);
            string coinTextValue = Ben10GameManager.Instance.LanguageManager.GetTextValue(CoinsTextValueId);

            if (CoinsText!=null)
            {
                // The coin amount is fixed at 120 and the localized suffix follows it directly
                // with no space.
                CoinsText.text = "120"+coinTextValue;
            }

            if (MissionText!=null)
            {
                // The localized lives text is a format string whose {0} receives the single life
                // awarded.
                MissionText.text = String.Format(liveTextValue, 1);
            }          
        }
    }
}
