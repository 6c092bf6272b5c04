// Replacement for the outside library UnityEngine.UI.Extensions ScrollSnap, only the members this project calls.
namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// A paged scroll view. Every page change is announced to all listeners through the two static
	/// events: onPageChange with the new page, OnPageMoved with the scroll and the page it now shows.
	/// Nothing is drawn, so a change lands at once whether or not it is immediate.
	/// </summary>
	public class ScrollSnap : MonoBehaviour
	{
		public delegate void PageSnapChange(int page);
		public delegate void PageMoved(ScrollSnap scroll, int page);

		public static event PageSnapChange onPageChange;
		public static event PageMoved OnPageMoved;

		public int startingPageIndex;

		private int currentPage;

		protected virtual void Start()
		{
			currentPage = startingPageIndex;
		}

		public void ChangePage(int page, bool immediate)
		{
			currentPage = page;

			if (onPageChange != null)
			{
				onPageChange(page);
			}

			if (OnPageMoved != null)
			{
				OnPageMoved(this, currentPage);
			}
		}
	}
}
