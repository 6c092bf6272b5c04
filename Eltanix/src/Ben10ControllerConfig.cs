using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Eltanix-specific controller config that adds no fields of its own.
	/// </summary>
	public class Ben10ControllerConfig : ControllerConfig 
	{
	}
}
