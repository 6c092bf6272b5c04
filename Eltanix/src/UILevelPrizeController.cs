/*
 * Shows the chest prize button after a level. Init runs once unless forced: it re-inits the chest
 * manager, loads prizes from the collected chests, opens each one and adds the chest items. It
 * then shows "xN" or hides itself. OpenPrize stops the music and shows pop-up 18 when prizes
 * remain.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix
{
	public class UILevelPrizeController : UIBaseController 
	{
        //Componentes
        public Text TapToOpenText;
        public Text ChestAmount;

		//Properties
		public string LevelId
		{
			get;
			set;
		}

		public List<string> Prizes
		{
			get;
			protected set;
		}

		//Methods
		public override void Init (bool forceLoad = false)
		{
			if (!IsInitialized || forceLoad) 
			{
                Ben10GameManager.Instance.ChestManager.Init(true);
				// On the first call the prizes are loaded and opened. On later calls the list is
				// only cleared, so a forced re-init shows no prizes.
				LoadPrizes ();
                Ben10GameManager.Instance.ChestManager.AddChestItems();
				if (ThereArePrizesToGive ())
				{
					gameObject.SetActive (true);
                    // Example: three collected chests show "x3".
                    ChestAmount.text = "x" + Prizes.Count;
				} 
				else 
				{
					gameObject.SetActive (false);
				}

                base.Init(forceLoad);
			}
		}

        public override void InitControllers(bool forceLoad = false)
        {
            if (TapToOpenText != null)
            {
                // The tap prompt is visible only while prizes remain.
                TapToOpenText.gameObject.SetActive(ThereArePrizesToGive());
            }
        }

		//Methods
		public void OpenPrize()
		{
			if (ThereArePrizesToGive ()) 
			{
                ((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).StopMusic(2f);

                Ben10GameManager.Instance.PopUpManager.Show(18, true);
			}
		}

		protected void LoadPrizes ()
		{
			if (Prizes == null) 
			{
				Prizes = new List<string> ();
				Prizes = Ben10GameManager.Instance.Ben10ScoreManager.ChestsCollected;
                foreach (var prizeId in Prizes)
                {
                    Ben10GameManager.Instance.ChestManager.OpenChest(prizeId);
                }
			} 
			else 
			{
				Prizes.Clear ();
			}
		}

		/// <summary>
		/// Null or empty lists count as no prizes.
		/// </summary>
		protected bool ThereArePrizesToGive ()
		{
			bool thereArePrizeToGive = false;

			if (Prizes != null && Prizes.Count > 0) 
			{
				thereArePrizeToGive = true;
			}

			return thereArePrizeToGive;
		}
    }
}
