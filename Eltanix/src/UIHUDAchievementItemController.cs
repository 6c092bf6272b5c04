/*
 * Fills one achievement row from an achievement's data. It sets the completed background from the
 * player's completion state, writes the localized title and description, sets the icon from a
 * sprite atlas, and shows progress both as a fill bar and as "current / total" text. Each widget
 * is optional and skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace Eltanix
{
	public class UIHUDAchievementItemController : MonoBehaviour 
	{
		protected const string PROGRESS_FORMAT = "{0} / {1}";

		public Text Title;
		public Text Description;

		public GameObject CompletedBG;

		public Image ImageAchievement;

		public Image ProgressFillImage;
		public Text ProgressText;

		protected bool isCompleted = false;

		public void Init(ArchievementsData data)
		{
			isCompleted = Ben10GameManager.Instance.Ben10PlayerManager.CheckArchievementCompleted(data.Id);

			if(CompletedBG != null)
			{
				CompletedBG.SetActive(isCompleted);
			}

			if(Title != null)
			{
				Title.text = LanguageManager.Instance.GetTextValue(data.Title);
			}

			if(Description != null)
			{
				// The localized description is a format string whose {0} receives the target
				// Amount.
				Description.text = string.Format(LanguageManager.Instance.GetTextValue(data.Description), data.Amount);
			}

			if(ImageAchievement != null)
			{
				ImageAchievement.overrideSprite = Singleton<SpriteProvider>.Instance.GetAtlasSprite((SpriteAtlas)data.Atlas, data.ImageName);
			}

			if (ProgressFillImage != null) 
			{
				// Unity clamps fillAmount to the 0..1 range, so progress above Amount shows a full
				// bar.
				ProgressFillImage.fillAmount = data.GetCurrentProgress() / data.Amount;
			}

			if (ProgressText != null) 
			{
				float current = data.GetCurrentProgress();
				// The int cast truncates, so a progress of 7.9 toward 10 reads "7 / 10".
				ProgressText.text = string.Format(PROGRESS_FORMAT, (int)current, data.Amount);
			}
		}
	}
}
