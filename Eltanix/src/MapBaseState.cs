using System;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Keep the state of a MapBase
    /// </summary>
	[Serializable]
    public class MapBaseState : MonoBehaviour
	{
        /// <summary>
        /// Plain state holder filled by MapBase.LoadState and read by ShowState.
        /// </summary>
        public bool IsLocked;
        public bool IsCompleted;
		public int Stars;
	}
}
