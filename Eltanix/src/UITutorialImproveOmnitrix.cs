using System;

namespace Eltanix
{
	/// <summary>
	/// Tutorial of the improve-Omnitrix screen: its action improves the Omnitrix.
	/// </summary>
	public class UITutorialImproveOmnitrix : UITutorial
	{
		public static event Action OnImproveOmnitrixTutorial;

		public override void TutorialAction()
		{
			if (OnImproveOmnitrixTutorial != null)
			{
				OnImproveOmnitrixTutorial();
			}
			NextStep();
		}
	}
}
