/*
 * Shows the time left until the next daily challenge once the current one is completed, refreshing
 * the label about every 0.3 seconds. Init fills the label and starts the refresh loop.
 * GetTimerText formats the remaining time. When under one second is left, it calls Reset instead,
 * which stops the loop, restores the card UI, resets the DailyChallengeManager and re-initializes
 * the HUD daily-challenge panel.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Eltanix
{
	public class UIDailyChallengeCountdownTimerController : MonoBehaviour 
	{
		protected const string TIMER_FORMAT = "{0:D2}:{1:D2}:{2:D2}";
		protected const string DAYS_FORMAT = "{0:D2}:{1:D2}:{2:D2}:{3:D2}";
		protected const string HOURS_FORMAT = "{0:D2}:{1:D2}";
		protected const string MINUTES_FORMAT = "{0:D2}";
		protected const string ITEMS_COUNTER = "{0}/{1}";

    	public UnityEngine.UI.Text CounterNextChallenge;
		public GameObject NextChallengeGO;
		public GameObject CounterCards;

		public UIDailyChallengeController uiDailyChallenge;

		public UIHUDDailyChallengeController uiHUDDailyChallenge;

		public void Init()
		{
			if(Singleton<DailyChallengeManager>.Instance.IsChallengeCompleted())
			{
				if(NextChallengeGO != null)
					NextChallengeGO.SetActive(true);

				if(CounterNextChallenge != null)
				{
					CounterNextChallenge.gameObject.SetActive(true);
	                CounterNextChallenge.text = GetTimerText((Singleton<DailyChallengeManager>.Instance.GetNextDailyChallenge() - DateTime.Now).TotalSeconds);
				}


				// Checked again because the GetTimerText call above runs Reset if the time has
				// already run out, and Reset resets the manager; the loop starts only if the
				// challenge still reads as completed.
				if(Singleton<DailyChallengeManager>.Instance.IsChallengeCompleted())
					StartCoroutine(UpdateTimerText());
			} else {
				CounterNextChallenge.gameObject.SetActive(false);
			}
		}

		protected IEnumerator UpdateTimerText()
		{
			if(CounterNextChallenge != null)
			{
				DateTime nextChallenge = Singleton<DailyChallengeManager>.Instance.GetNextDailyChallenge();
				DateTime now = DateTime.Now;
				CounterNextChallenge.text = GetTimerText((nextChallenge - now).TotalSeconds);
			}

			yield return new WaitForSeconds(0.3f);
			// Each pass starts a fresh copy of itself after the wait, so refreshing goes on until
			// StopAllCoroutines in Reset.
			StartCoroutine(UpdateTimerText());
		}

		protected string GetTimerText(double seconds)
		{
			string text = string.Empty;
			TimeSpan t = TimeSpan.FromSeconds( seconds );

			// A negative span has zero or negative components, so it falls through to Reset, as
			// does anything under one second. Examples: 90061 s gives "01:01:01:01", 3725 s gives
			// "01:02:05", 125 s gives "02:05" and 5 s gives "00:05".
			if(t.Days <= 0)
			{
				if(t.Hours > 0)
				{
					text = string.Format(TIMER_FORMAT, t.Hours, t.Minutes, t.Seconds);
				}
				else if(t.Minutes > 0)
				{
					text = string.Format(HOURS_FORMAT, t.Minutes, t.Seconds);
				}
				else if(t.Minutes <= 0)
				{
					if(t.Seconds <= 0)
					{
						Reset();
					}
					else 
					{
						text = string.Format(HOURS_FORMAT, 0, t.Seconds);
					}
				}
			} else {
				text = string.Format(DAYS_FORMAT, t.Days, t.Hours, t.Minutes, t.Seconds);
			}

			return text;
		}

		private void Reset ()
		{
			StopAllCoroutines();
			if(NextChallengeGO != null)
				NextChallengeGO.SetActive(false);

			CounterNextChallenge.text = String.Empty;

			if(uiDailyChallenge != null)
			{
				uiDailyChallenge.ResetPrizesCard();
			} 

			if(CounterCards != null)
			{
				CounterCards.SetActive(true);
			}


            // Runs before the HUD refresh below, so InitControllers reads the manager's state
            // after the reset.
            Singleton<DailyChallengeManager>.Instance.Reset();

			if (uiHUDDailyChallenge != null) 
			{
				uiHUDDailyChallenge.InitControllers(false);
			}
		}
	}
}
