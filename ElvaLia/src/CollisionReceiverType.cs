namespace ElvaLia
{
	/// <summary>
	/// Kinds of collision receivers, kept as ints in CollisionReceiver.CollisionReceiverType and
	/// passed with every collision the player reports.
	/// </summary>
	public static class CollisionReceiverType
	{
		public const int None = 0;
		public const int ModuleObject = 1;
		public const int Collectible = 2;
		public const int Trigger = 3;
		public const int Projectile = 4;
		public const int Tutorial = 5;
	}
}
