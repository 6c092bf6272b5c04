namespace ElvaLia
{
	/// <summary>
	/// Drop of a character: the speed at which a swipe down brings it to the ground.
	/// </summary>
	[System.Serializable]
	public struct DropConfig
	{
		public float DropVelocity;
	}
}
