/*
 * On enable, replaces this object's mesh bounds with a unit box placed ahead of the main camera,
 * so Unity's culling tests that box instead of the real geometry.
 */
using UnityEngine;
using ElvaLia;
using Eltanix;

public class DisableFrustumCulling : MonoBehaviour
{
	void OnEnable()
	{
		Vector3 camPosition = Camera.main.transform.position;
		Vector3 camDirection = Vector3.Normalize(Camera.main.transform.forward);
		// This is the midpoint between the near and far clip planes; for example, near 0.3 and far
		// 1000 give 999.7 / 2 + 0.3 = 500.15.
		float distFromCamToInitialShowLastSection = ((Camera.main.farClipPlane - Camera.main.nearClipPlane) / 2f) + Camera.main.nearClipPlane;
		Vector3 centerPosOfCenterLanePosition = camPosition + (camDirection * distFromCamToInitialShowLastSection);

		ModuleObjectConfig mc = gameObject.GetComponentInHierarchy<ModuleObjectConfig>(false, true);

		// The axes are mixed: x comes from the camera-ahead point, y from this object, and z is
		// pushed MinLength + 50 past it. The point is then made local because mesh bounds are in
		// mesh space.
		Vector3 worldLocalCenter = transform.InverseTransformPoint(new Vector3(centerPosOfCenterLanePosition.x, transform.position.y, transform.position.z + mc.MinLength + 50f));

		MeshFilter mf = gameObject.GetComponent<MeshFilter>();

		if(mf != null)
		{
			if(mf.mesh != null){
				mf.mesh.bounds = new Bounds(worldLocalCenter, Vector3.one);
			}
		}
	}
}
