using System;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// One page of a story. A shown page stays for ShowTime seconds or until a tap, then hands over
	/// to NextPage; the last page of the story raises OnPageFinished, which ends the story.
	/// </summary>
	public class StoryPage : MonoBehaviour
	{
		#region Events
		public static event Action<StoryPage> OnPageShowed;
		public static event Action<StoryPage> OnPageFinished;
		#endregion

		#region Public vars
		public float ShowTime = 4f;
		public bool SkipOnTap = true;

		/// <summary>
		/// The page shown after this one; none for the story's last page.
		/// </summary>
		public StoryPage NextPage;
		#endregion

		protected float TimeShown;
		protected bool IsShowing;

		#region Public methods
		public virtual void Show()
		{
			gameObject.SetActive(true);
			TimeShown = 0f;
			IsShowing = true;
			Debug.Log("[StoryPage] Showing " + name);

			if (OnPageShowed != null)
			{
				OnPageShowed(this);
			}
		}

		public virtual void Finish()
		{
			IsShowing = false;
			gameObject.SetActive(false);

			if (NextPage != null)
			{
				NextPage.Show();
			}
			else if (OnPageFinished != null)
			{
				OnPageFinished(this);
			}
		}
		#endregion

		/// <summary>
		/// A tap in the frame the page appeared in is not taken as a skip of this page.
		/// </summary>
		protected virtual void Update()
		{
			if (IsShowing)
			{
				bool skipped = SkipOnTap && TimeShown > 0f && Input.GetMouseButtonDown(0);
				TimeShown += Time.deltaTime;

				if (skipped || TimeShown >= ShowTime)
				{
					Finish();
				}
			}
		}
	}
}
