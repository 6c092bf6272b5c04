// Replacement for the outside gesture library, only the members this project calls.
using UnityEngine;

/// <summary>
/// Watches the first finger on the screen: when it lifts without having moved MoveTolerance pixels,
/// it sends OnTap(TapGesture) to this object, with the collider's object under the finger as seen
/// from this object's camera (or the main camera).
/// </summary>
public class TapRecognizer : MonoBehaviour
{
	public float MoveTolerance = 5f;

	private bool tracking;
	private Vector2 startPosition;

	protected virtual void Update()
	{
		if (Input.touchCount == 0)
		{
			return;
		}

		Touch touch = Input.GetTouch(0);
		float dx = touch.position.x - startPosition.x;
		float dy = touch.position.y - startPosition.y;
		if (touch.phase == TouchPhase.Began)
		{
			tracking = true;
			startPosition = touch.position;
		}
		else if (dx * dx + dy * dy >= MoveTolerance * MoveTolerance || touch.phase == TouchPhase.Canceled)
		{
			tracking = false;
		}
		else if (touch.phase == TouchPhase.Ended && tracking)
		{
			tracking = false;
			TapGesture gesture = new TapGesture();
			gesture.Position = touch.position;
			gesture.Selection = PickObject(touch.position);
			Engine.SendMessage(gameObject, "OnTap", gesture);
		}
	}

	private GameObject PickObject(Vector2 screenPosition)
	{
		Camera view = GetComponent<Camera>();
		if (view == null)
		{
			view = Camera.main;
		}
		if (view == null)
		{
			return null;
		}

		Vector3 origin = view.transform.position;
		Vector3 direction = view.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1f)) - origin;
		RaycastHit hit;
		return Physics.Raycast(origin, direction, out hit, view.farClipPlane) ? hit.collider.gameObject : null;
	}
}
