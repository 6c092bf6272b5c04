using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Settings of a module as placed in a level: its length along z, which places the next
	/// module at its end.
	/// </summary>
	public class ModuleConfig : MonoBehaviour
	{
		public float Length = 0;
	}
}
