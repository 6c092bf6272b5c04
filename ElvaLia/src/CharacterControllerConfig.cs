using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Size of the player's CharacterController for this character, restored after a roll.
	/// </summary>
	[System.Serializable]
	public struct CharacterControllerConfig
	{
		public Vector3 Center;
		public float Height;
	}
}
