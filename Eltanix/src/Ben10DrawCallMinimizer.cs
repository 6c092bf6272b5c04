/*
 * Declares a subclass of DCM.DrawCallMinimizer that adds no members of its own.
 */
using UnityEngine;

namespace Eltanix
{
	public class Ben10DrawCallMinimizer : DCM.DrawCallMinimizer {

	}
}
