// Stand-in for the engine's Collider, BoxCollider and Rigidbody, only the members this project calls.
namespace UnityEngine
{
	/// <summary>A collider is an axis-aligned box in world space (rotation is not taken into account).</summary>
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		/// <summary>The world box; a plain collider is a unit box at its transform, scaled.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, WorldScale()); } }

		internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		/// <summary>Product of the local scales up the hierarchy, made positive.</summary>
		internal Vector3 WorldScale()
		{
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent)
				s = Vector3.Scale(s, t.localScale);
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}

		/// <summary>True while the collider takes part in physics: live, on an active object and enabled.</summary>
		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = WorldScale();
				return new Bounds(transform.position + Vector3.Scale(center, scale), Vector3.Scale(size, scale));
			}
		}
	}

	/// <summary>Marks an object as moved by physics: its colliders get trigger and collision messages against the others.</summary>
	public class Rigidbody : Component
	{
	}
}
