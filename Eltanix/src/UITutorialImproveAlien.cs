using System;

namespace Eltanix
{
	/// <summary>
	/// Tutorial of the improve-alien screen: its action improves the alien shown.
	/// </summary>
	public class UITutorialImproveAlien : UITutorial
	{
		public static event Action OnImproveAlienTutorial;

		public override void TutorialAction()
		{
			if (OnImproveAlienTutorial != null)
			{
				OnImproveAlienTutorial();
			}
			NextStep();
		}
	}
}
