/*
 * Chooses which daily-challenge panel the HUD shows. When a reward is available, it shows the
 * countdown if the challenge is completed and the progress cards otherwise; when none is
 * available, both are hidden. The countdown's Reset calls InitControllers again to switch panels.
 */
using UnityEngine;
using Eltanix;

public class UIHUDDailyChallengeController : UIBaseController 
{
	public GameObject Countdown;
	public GameObject Progress;
	protected bool IsActive;

	public override void Init (bool forceLoad = false)
	{
		if(!IsInitialized || forceLoad)
		{
			IsActive = true;
			base.Init(forceLoad);
		}
	}

	public override void InitControllers (bool forceLoad = false)
	{
		if(Singleton<DailyChallengeManager>.Instance.IsRewardAvaialable())
		{
			if(Singleton<DailyChallengeManager>.Instance.IsChallengeCompleted())
			{
				Countdown.SetActive(true);
				Progress.SetActive(false);
				Countdown.GetComponent<UIDailyChallengeCountdownTimerController>().Init();
			} else {
				Countdown.SetActive(false);
				Progress.SetActive(true);
				Progress.GetComponent<UIDailyChallengeProgressController>().Init();
			}
		}
		else
		{
			Countdown.SetActive(false);
			Progress.SetActive(false);
		}
	}
}
