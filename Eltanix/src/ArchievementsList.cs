using UnityEngine;
using System.Collections.Generic;
using ElvaLia;

namespace Eltanix {
    /// <summary>
    ///   Component list used to hold different Archievements.
    /// </summary>
    public class ArchievementsList:MonoBehaviour{
		#region Class members
		/// <summary>
		/// Hidden because the data controller reads child components instead of this list.
		/// </summary>
		[HideInInspector]
		public List<Archievements> ArchievementList;
        #endregion
    }
}
