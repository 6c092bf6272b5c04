namespace ElvaLia
{
	/// <summary>
	/// Roll of a character: whether it can roll and how far one roll goes.
	/// </summary>
	[System.Serializable]
	public struct RollConfig
	{
		public bool CanRoll;
		public float RollDistance;
	}
}
