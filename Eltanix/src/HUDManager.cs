/*
 * Shows the score multiplier as a percentage in a text field after every frame, and plays sound
 * clips through the game's sound manager when both the manager and the clip exist.
 */
using UnityEngine;
using ElvaLia;
using UnityEngine.UI;

namespace Eltanix
{
    public class HUDManager : MonoBehaviour
    {
        public Text MultiplierText;

        protected ScoreManager ScoreManager;

        public void OnEnable()
        {
            if (ScoreManager == null)
                ScoreManager = FindObjectOfType<ScoreManager>();
        }

        public void PauseButton()
        {
        }


        protected void LateUpdate()
        {
            if ( MultiplierText != null)
            {
                // The multiplier is scaled by 100 before formatting, so a multiplier of 1.5 is
                // shown as "150%".
                MultiplierText.text = (ScoreManager.GetRealScoreMultiplier()* 100).ToString() + "%";
            }
        }

        public void PlayeSoundEffect(AudioClip clip)
        {
            if (GameManager.Instance.SoundManager != null && clip != null)
                GameManager.Instance.SoundManager.PlaySound(clip);
        }
    }
}
