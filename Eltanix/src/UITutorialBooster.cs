using System;

namespace Eltanix
{
	/// <summary>
	/// Tutorial of the pre-run booster picker: it tells the picker to open, selects BoosterId and
	/// starts the run, one step each, through the picker's own actions.
	/// </summary>
	public class UITutorialBooster : UITutorial
	{
		public static event Action OnBoosterTutorialStart;
		public static event Action OnOpenBoosterTutorial;
		public static event Action<string> OnSelectBoosterTutorial;
		public static event Action OnSelectRunTutorial;

		/// <summary>
		/// The booster the tutorial selects.
		/// </summary>
		public string BoosterId;

		public override void Init(bool forceLoad = false)
		{
			base.Init(forceLoad);

			if (OnBoosterTutorialStart != null)
			{
				OnBoosterTutorialStart();
			}
		}

		public virtual void OpenBoosters()
		{
			if (OnOpenBoosterTutorial != null)
			{
				OnOpenBoosterTutorial();
			}
			NextStep();
		}

		public virtual void SelectBooster()
		{
			if (OnSelectBoosterTutorial != null)
			{
				OnSelectBoosterTutorial(BoosterId);
			}
			NextStep();
		}

		public virtual void SelectRun()
		{
			if (OnSelectRunTutorial != null)
			{
				OnSelectRunTutorial();
			}
			NextStep();
		}
	}
}
