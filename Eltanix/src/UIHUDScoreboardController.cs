using UnityEngine;
using UnityEngine.UI;

namespace Eltanix
{
	/// <summary>
	/// UI HUD scoreboard controller.
	/// </summary>
	public class UIHUDScoreboardController : UIBaseController
    {

		#region

		public UIScoreLiveController Score;

		public UICoinsController Coins;

		#endregion

		#region IUIController method implementation

		/// <summary>
		/// Init the controllers if any.
		/// </summary>
		/// <param name="forceLoad">If set to <c>true</c> force load.</param>
		public override void InitControllers(bool forceLoad = false)
		{
            // Each child is optional; a null one is skipped.
            if (Score != null)
            {
                Score.Init(forceLoad);
            }

			if (Coins != null)
			{
				Coins.Init(forceLoad);
			}
		}
		#endregion
	}
}
