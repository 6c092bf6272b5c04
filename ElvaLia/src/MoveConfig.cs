namespace ElvaLia
{
	/// <summary>
	/// Ground movement of a character: run speed, its top and growth per second, and the sideways
	/// speed of a lane change.
	/// </summary>
	[System.Serializable]
	public struct MoveConfig
	{
		public float RunSpeed;
		public float MaxVelocity;
		public float Acceleration;
		public float MoveSpeed;
	}
}
