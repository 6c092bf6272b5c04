using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Tests on collision normals and movement vectors, by their main axis.
	/// </summary>
	public static class VectorUtils
	{
		/// <summary>
		/// True when x is the main axis of the vector and its size passes the offset, as the
		/// normal of a side wall is.
		/// </summary>
		public static bool IsLateral(Vector3 direction, float offset = 0f)
		{
			float x = Mathf.Abs(direction.x);
			return x > offset && x >= Mathf.Abs(direction.y) && x >= Mathf.Abs(direction.z);
		}

		/// <summary>
		/// True when the vector points mainly upwards, as the normal of a top face does.
		/// </summary>
		public static bool IsUp(Vector3 direction)
		{
			return direction.y > 0f && direction.y >= Mathf.Abs(direction.x) && direction.y >= Mathf.Abs(direction.z);
		}
	}
}
