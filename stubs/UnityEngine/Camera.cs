// Stand-in for the engine's Camera, only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the view settings and draws nothing. Camera.main is the first enabled camera, on an
	/// active object, tagged "MainCamera".
	/// </summary>
	public class Camera : Behaviour
	{
		private static readonly List<Camera> cameras = new List<Camera>();

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public DepthTextureMode depthTextureMode;

		public Camera()
		{
			cameras.Add(this);
		}

		public static Camera main
		{
			get
			{
				cameras.RemoveAll(c => c == null);
				return cameras.Find(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
			}
		}

		/// <summary>Width over height of the screen.</summary>
		public float aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		/// <summary>
		/// The world point at the given screen pixel, position.z world units in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
			float y = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
			float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
			Transform t = transform;
			return t.position + t.forward * position.z + t.right * (x * halfHeight * aspect) + t.up * (y * halfHeight);
		}
	}
}
