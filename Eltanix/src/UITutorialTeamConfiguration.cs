using System;

namespace Eltanix
{
	/// <summary>
	/// Tutorial of the team selection: puts AlienId in the selected team slot and equips ItemId,
	/// one step each, through the team selection's own actions.
	/// </summary>
	public class UITutorialTeamConfiguration : UITutorial
	{
		public static event Action<string> OnSelectAlienTutorial;
		public static event Action<string> OnSelectItemTutorial;

		public string AlienId;
		public string ItemId;

		public virtual void SelectAlien()
		{
			if (OnSelectAlienTutorial != null)
			{
				OnSelectAlienTutorial(AlienId);
			}
			NextStep();
		}

		public virtual void SelectItem()
		{
			if (OnSelectItemTutorial != null)
			{
				OnSelectItemTutorial(ItemId);
			}
			NextStep();
		}
	}
}
