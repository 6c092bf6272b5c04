using System;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// A box of the player's enemy detector: where it looks for enemies (Location), the box's size
	/// and its offset from the detector.
	/// </summary>
	[Serializable]
	public class CollisionDetectorData
	{
		public EnemyLocation Location;
		public Vector3 BoxExtends;
		public Vector3 BoxOffSet;
	}
}
