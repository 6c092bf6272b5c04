namespace ElvaLia
{
	/// <summary>
	/// Defense of a character: which hits harm it, whether it breaks what it runs into, and how
	/// long its defensive skill lasts. A value type, so a copy keeps the settings to put back.
	/// </summary>
	[System.Serializable]
	public struct DefenseConfig
	{
		public bool AffectedByEnemies;
		public bool AffectedByObstacles;
		public bool AffectedByProjectiles;
		public bool DestroyCollidedObject;
		public float DefendingTime;
	}
}
