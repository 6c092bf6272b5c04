// Stand-in for the engine's CharacterController, CollisionFlags and ControllerColliderHit, only the members this project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	/// <summary>
	/// A capsule mover taken as its bounding box. Move slides along each axis in turn and stops at the first
	/// non-trigger collider on the way.
	/// </summary>
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;

		public CollisionFlags collisionFlags { get; private set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = WorldScale();
				Vector3 size = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
				return new Bounds(transform.position + Vector3.Scale(center, scale), Vector3.Scale(size, scale));
			}
		}

		/// <summary>Moves by motion unless blocked; sets and returns the sides that were touched, and sends OnControllerColliderHit for each collider touched.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy)
				return CollisionFlags.None;
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in FindObjectsOfType<Collider>())
				if (c.Live && !c.isTrigger && !Physics.Below(c.transform, transform))
					solids.Add(c);
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			CollisionFlags flags = CollisionFlags.None;
			Bounds box = bounds;
			Vector3 moved = Vector3.zero;
			// As the engine's controller does, a box that starts sunk into a collider's top (made
			// shorter about a lower centre) is first pushed up out of it, when that is the shortest way out.
			foreach (Collider c in solids)
			{
				Bounds other = c.bounds;
				float up = other.max.y - box.min.y;
				if (Physics.Overlap(box, other) && other.max.y <= box.center.y && up <= Depth(box, other, 0) && up <= Depth(box, other, 2))
				{
					box.center += Vector3.up * up;
					moved.y += up;
				}
			}
			for (int axis = 0; axis < 3; axis++)
			{
				float d = motion[axis];
				if (d == 0f)
					continue;
				Collider blocker = null;
				foreach (Collider c in solids)
				{
					Bounds other = c.bounds;
					if (Physics.Overlap(box, other) || !Physics.OverlapOn(box, other, (axis + 1) % 3) || !Physics.OverlapOn(box, other, (axis + 2) % 3))
						continue;
					float gap = d > 0f ? other.min[axis] - box.max[axis] : box.min[axis] - other.max[axis];
					if (gap > -Physics.Epsilon && gap < Math.Abs(d))
					{
						d = Math.Sign(d) * Math.Max(gap, 0f);
						blocker = c;
					}
				}
				if (blocker != null)
					flags |= axis == 1 ? (motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
				Vector3 step = Vector3.zero;
				step[axis] = d;
				box.center += step;
				moved += step;
				if (blocker != null)
				{
					Bounds other = blocker.bounds;
					Vector3 point = new Vector3(Mathf.Clamp(box.center.x, other.min.x, other.max.x), Mathf.Clamp(box.center.y, other.min.y, other.max.y), Mathf.Clamp(box.center.z, other.min.z, other.max.z));
					point[axis] = motion[axis] > 0f ? other.min[axis] : other.max[axis];
					Vector3 normal = Vector3.zero;
					normal[axis] = motion[axis] > 0f ? -1f : 1f;
					hits.Add(new ControllerColliderHit { controller = this, collider = blocker, point = point, normal = normal });
				}
			}
			transform.position += moved;
			collisionFlags = flags;
			foreach (ControllerColliderHit hit in hits)
				if (this != null && hit.collider != null)
					Engine.SendMessage(gameObject, "OnControllerColliderHit", hit);
			return flags;
		}

		static float Depth(Bounds a, Bounds b, int axis)
		{
			return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]);
		}
	}
}
