/*
 * Displays a countdown to an event's start or end. Start picks the mode from whether an event is
 * active. Init shows a whole-day count when the gap is a day or more, and otherwise starts a
 * coroutine that rewrites the text about every 0.3 s. When the start time passes, the coroutine
 * switches to active mode and runs Init again, so the countdown continues to the end time.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	public class UIHUDEventsCounterController : MonoBehaviour 
	{
		protected const string COUNTER_FORMAT_COMING_SOON = "Event starts in {0}";
		protected const string COUNTER_FORMAT_ACTIVE_EVENT = "Event ends in {0}";

		protected const string TIMER_FORMAT = "{0:D2}:{1:D2}:{2:D2}";
		protected const string MINUTES_FORMAT = "{0:D2}:{1:D2}";
		protected const string SECONDS_FORMAT = "{0:D2}";

		public Text Counter;
		public bool isEventActive = false;

		void Start()
		{
			// The mode is read at Start; the coming-soon timer switches it to active when the start
			// time is reached.
			isEventActive = Singleton<EventsManager>.Instance.HasActiveEvent();
			Init();	
		}

		protected virtual void Init()
		{
			if(Counter != null)
			{	
				if(!isEventActive)
				{
					DateTime InitTime = Singleton<EventsManager>.Instance.CurrentEvent.InitTime;
					DateTime CurrentTime = System.DateTime.Now;

					TimeSpan diff = InitTime - CurrentTime;

					// The countdown shows days for differences of one whole day or more. Under
					// one day left, Days is 0, so the ticking timer is used instead.
					if (Math.Abs(diff.Days) >= 1) 
					{
						// TimeSpan.Days truncates, so 1 day 23 h shows as 1, and the " days"
						// suffix is added outside the localized-looking format.
						Counter.text = string.Format(COUNTER_FORMAT_COMING_SOON, diff.Days) + " days";	
					} 
					else 
					{
						StartCoroutine(UpdateTimerCoroutine(diff));
					}
				}
				else
				{
					DateTime endTime = Singleton<EventsManager>.Instance.CurrentEvent.EndTime;
					DateTime CurrentTime = System.DateTime.Now;

					TimeSpan diff = endTime - CurrentTime;

					if (Math.Abs(diff.Days) >= 1) 
					{	
						Counter.text = string.Format(COUNTER_FORMAT_ACTIVE_EVENT, diff.Days) + " days";
					}
					else 
					{
						StartCoroutine(UpdateTimerCoroutine(diff));
					}
				}
			}
		}

		/// <summary>
		/// Each tick draws the text, waits, then starts a fresh coroutine with a recomputed gap
		/// instead of looping.
		/// </summary>
		protected IEnumerator UpdateTimerCoroutine(TimeSpan diff)
		{
			string sufix = string.Empty;

			sufix = isEventActive ? " left" : " to start";

			// The absolute value keeps the display positive if the target time has already passed.
			Counter.text = GetTimerText(Math.Abs(diff.TotalSeconds)) + sufix;
			yield return new WaitForSeconds(0.3f);

			if(!isEventActive)
			{
				DateTime InitTime = Singleton<EventsManager>.Instance.CurrentEvent.InitTime;
				DateTime CurrentTime = System.DateTime.Now;

				TimeSpan Diff = InitTime - CurrentTime;

				// Reaching the start time flips to active mode, and Init then chooses between day
				// text and the end-time timer.
				if (Diff.Ticks <= 0)
				{
					isEventActive = true;
					Init();
				}
				else
				{
					StartCoroutine(UpdateTimerCoroutine(Diff));
				}
			}
			else
			{
				DateTime endTime = Singleton<EventsManager>.Instance.CurrentEvent.EndTime;
				DateTime currentTime = System.DateTime.Now;

				TimeSpan diffTime = endTime - currentTime;

				// In active mode the coroutine reschedules itself every tick; there is no branch
				// that stops it.
				StartCoroutine(UpdateTimerCoroutine(diffTime));
			}
		}

		/// <summary>
		/// Only the Hours component is used, so whole days are dropped. For example, 3725 s gives
		/// 01:02:05, 3605 s gives 01:00:05, 65 s gives 01:05, 5 s gives 00:05, and under one second
		/// gives an empty string.
		/// </summary>
		protected string GetTimerText(double seconds)
		{
			TimeSpan t = TimeSpan.FromSeconds(seconds);

			string timeText = string.Empty;

			if (t.Hours > 0) 
			{
				if (t.Minutes > 0) 
				{
					timeText = string.Format(TIMER_FORMAT, t.Hours, t.Minutes, t.Seconds);
				} 
				else 
				{
					timeText = string.Format(TIMER_FORMAT, t.Hours, 0, t.Seconds);
				}
			} 
			else 
			{
				if (t.Minutes > 0) 
				{
					timeText = string.Format(MINUTES_FORMAT, t.Minutes, t.Seconds);
				}
				else if(t.Seconds > 0)
				{
					timeText = string.Format(MINUTES_FORMAT, 0, t.Seconds);
				}
				else
				{
					timeText = string.Empty;
				}
			}
			
			return timeText;
		}
	}
}
