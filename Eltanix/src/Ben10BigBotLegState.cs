using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Base of the states of a big robot leg (Ben10BigBotLegEnemyController); they run as the
	/// leg's enemy states.
	/// </summary>
	public class Ben10BigBotLegState : EnemyState
	{
	}
}
