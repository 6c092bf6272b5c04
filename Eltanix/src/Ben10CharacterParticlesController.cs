using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Eltanix-specific subclass that adds no behaviour of its own.
	/// </summary>
	public class Ben10CharacterParticlesController : CharacterParticlesController {
	
	}
}
