/*
 * On Start, sets the attached camera's depth texture mode to Depth, but only when it is None,
 * keeping any mode already set.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{	
	void Start ()
	{
		Set ();
	}

	void Set ()
	{
		if (gameObject.GetComponent<Camera> ().depthTextureMode == DepthTextureMode.None) {
			gameObject.GetComponent<Camera> ().depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
