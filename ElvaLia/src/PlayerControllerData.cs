namespace ElvaLia
{
	/// <summary>
	/// Live data of the player in a run, shared by reference between the controller and its
	/// states: lane, speed, hit points and jump flags. Lanes are 1-based; a lane's centre is
	/// InitialXOffset + (lane - 1) * TrackWidth.
	/// </summary>
	[System.Serializable]
	public class PlayerControllerData
	{
		public int ActualLane = 2;
		public int PreviousLane = 2;
		public float TrackWidth = 3f;
		public float InitialXOffset = -3f;

		/// <summary>
		/// Forward speed handed from one state to the next.
		/// </summary>
		public float CurrentSpeed = 0f;

		/// <summary>
		/// Hit points left in the run.
		/// </summary>
		public int Lives = 1;

		public bool TouchingFloor = false;
		public bool IsJumping = false;
		public bool DoubleJumpEnable = true;

		/// <summary>
		/// Absolute height the current jump climbs to; 0 when no jump is under way.
		/// </summary>
		public float JumpDestinationHeight = 0f;

		/// <summary>
		/// True while an attack state is moving the player to an enemy's attack position.
		/// </summary>
		public bool AttackPosition = false;
	}
}
