// Stand-in for the engine's Physics, RaycastHit and Collision, only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	/// <summary>
	/// Queries and contact messages over the colliders' world boxes. Rays and overlaps see trigger colliders too,
	/// as the engine does by default.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;
		internal const float Epsilon = 1E-04f;

		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		/// <summary>Every collider the ray enters within maxDistance, nearest first; a collider around the origin, or one whose face the ray only runs along, is not hit.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero)
				return hits.ToArray();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				int enterAxis = -1;
				for (int axis = 0; axis < 3 && enter <= exit; axis++)
				{
					if (dir[axis] == 0f)
					{
						if (origin[axis] <= b.min[axis] || origin[axis] >= b.max[axis])
							exit = float.NegativeInfinity;
						continue;
					}
					float t1 = (b.min[axis] - origin[axis]) / dir[axis], t2 = (b.max[axis] - origin[axis]) / dir[axis];
					if (Math.Min(t1, t2) > enter)
					{
						enter = Math.Min(t1, t2);
						enterAxis = axis;
					}
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enterAxis < 0 || enter > exit || enter < -Epsilon || enter > maxDistance)
					continue;
				enter = Math.Max(enter, 0f);
				Vector3 normal = Vector3.zero;
				normal[enterAxis] = dir[enterAxis] > 0f ? -1f : 1f;
				hits.Add(new RaycastHit { collider = c, point = origin + dir * enter, normal = normal, distance = enter });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>Colliders whose boxes overlap the box given by its center and half size.</summary>
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layerMask = AllLayers)
		{
			Bounds area = new Bounds(center, halfExtents * 2f);
			return Colliders(layerMask).Where(c => area.Intersects(c.bounds)).ToArray();
		}

		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		/// <summary>True when the boxes overlap by more than a touch on the axis.</summary>
		internal static bool OverlapOn(Bounds a, Bounds b, int axis)
		{
			return a.min[axis] < b.max[axis] - Epsilon && a.max[axis] > b.min[axis] + Epsilon;
		}

		internal static bool Overlap(Bounds a, Bounds b)
		{
			return OverlapOn(a, b, 0) && OverlapOn(a, b, 1) && OverlapOn(a, b, 2);
		}

		/// <summary>
		/// Called once a frame by the engine: every pair of overlapping colliders where one moves (a character
		/// controller or a collider under a rigidbody) gets OnTriggerEnter/Stay/Exit when either is a trigger, and
		/// two solid colliders under at least one rigidbody get OnCollisionEnter when they start to overlap.
		/// </summary>
		internal static void SimulateFrame()
		{
			Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToArray();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			Bounds[] boxes = all.Select(c => c.bounds).ToArray();
			Dictionary<long, Collider[]> current = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Length; i++)
			{
				if (!(all[i] is CharacterController) && bodies[i] == null)
					continue;
				for (int j = 0; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					bool bMoving = b is CharacterController || bodies[j] != null;
					if ((bMoving && j <= i) || Below(a.transform, b.transform) || Below(b.transform, a.transform) || (bodies[i] != null && bodies[i] == bodies[j]))
						continue;
					if ((a.isTrigger || b.isTrigger || bodies[i] != null || bodies[j] != null) && Overlap(boxes[i], boxes[j]))
					{
						int ia = a.GetInstanceID(), ib = b.GetInstanceID();
						current[ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia] = new Collider[] { a, b };
					}
				}
			}
			Dictionary<long, Collider[]> previous = contacts;
			contacts = current;
			foreach (KeyValuePair<long, Collider[]> pair in current)
			{
				Collider a = pair.Value[0], b = pair.Value[1];
				bool stayed = previous.ContainsKey(pair.Key);
				if (a.isTrigger || b.isTrigger)
					Send(a, b, stayed ? "OnTriggerStay" : "OnTriggerEnter");
				else if (!stayed)
					Send(a, b, "OnCollisionEnter");
			}
			foreach (KeyValuePair<long, Collider[]> pair in previous)
			{
				Collider a = pair.Value[0], b = pair.Value[1];
				if (!current.ContainsKey(pair.Key) && a != null && b != null && (a.isTrigger || b.isTrigger))
					Send(a, b, "OnTriggerExit");
			}
		}

		/// <summary>True when t is root or lies below it: colliders of one hierarchy do not touch each other.</summary>
		internal static bool Below(Transform t, Transform root)
		{
			for (; t != null; t = t.parent)
				if (t == root)
					return true;
			return false;
		}

		/// <summary>Sends the message to both sides, each told about the other one.</summary>
		static void Send(Collider a, Collider b, string message)
		{
			bool collision = message == "OnCollisionEnter";
			if (a != null && b != null)
				Engine.SendMessage(a.gameObject, message, collision ? (object)new Collision { collider = b } : b);
			if (a != null && b != null)
				Engine.SendMessage(b.gameObject, message, collision ? (object)new Collision { collider = a } : a);
		}
	}
}
