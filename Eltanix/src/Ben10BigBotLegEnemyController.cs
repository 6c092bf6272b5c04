using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// A leg of the big robot boss: an enemy of its own, with its own states (Ben10BigBotLegState),
	/// removed once the player has run past it.
	/// </summary>
	public class Ben10BigBotLegEnemyController : Ben10EnemyController
	{
	}
}
