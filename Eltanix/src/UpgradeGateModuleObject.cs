using UnityEngine;

namespace Eltanix{
	/// <summary>
	/// Gate module with no behaviour of its own; everything comes from GateModuleObject.
	/// </summary>
	public class UpgradeGateModuleObject:GateModuleObject{
		/// <summary>
		/// Initializes a new instance of the <see cref="UpgradeGateModuleObject"/> class.
		/// </summary>
	public UpgradeGateModuleObject(){
		}
	}
}
