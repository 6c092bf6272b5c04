using UnityEngine;
using ElvaLia;

namespace Eltanix{
	/// <summary>
	/// Gate module with no behaviour of its own; everything comes from GateModuleObject.
	/// </summary>
	public class GreymatterGateModuleObject:GateModuleObject{
		/// <summary>
		/// Initializes a new instance of the <see cref="GreymatterGateModuleObject"/> class.
		/// </summary>
	public GreymatterGateModuleObject(){
		}
	}

}
