using System.Collections.Generic;

namespace Eltanix
{
	/// <summary>
	/// Event checkpoin (milestone) inside a tier
	/// </summary>
	public class EventCheckpoint          
	{
		/// <summary>
		/// Level id that this checkpoint is tied to.
		/// </summary>
		public string LevelID;

		public List<EventReward> Rewards;
	}

	public class EventReward
	{
		public string ID;
		public int Quantity;

		/// <summary>
		/// Does nothing; claiming gives no reward.
		/// </summary>
		public void Claim()
		{
		}
	}
}
