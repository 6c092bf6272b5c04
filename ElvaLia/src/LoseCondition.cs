using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Inspector form of a way to lose a level, the base of the game's lose condition (nothing in
	/// the project reads one yet).
	/// </summary>
	public class LoseCondition : MonoBehaviour
	{
	}
}
