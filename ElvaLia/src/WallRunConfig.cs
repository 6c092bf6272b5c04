namespace ElvaLia
{
	/// <summary>
	/// Wall run of a character: whether it can run on walls, and whether a wall run lasts until the
	/// wall ends.
	/// </summary>
	[System.Serializable]
	public struct WallRunConfig
	{
		public bool CanWallRun;
		public bool InfiniteWallRun;
	}
}
