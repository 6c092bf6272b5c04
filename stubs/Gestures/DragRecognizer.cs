// Replacement for the outside gesture library, only the members this project calls.
using UnityEngine;

/// <summary>
/// Watches the first finger on the screen: once it has moved MoveTolerance pixels from where it
/// touched, it sends OnDrag(DragGesture) to this object every frame until the finger lifts, the
/// last time with the state Ended.
/// </summary>
public class DragRecognizer : MonoBehaviour
{
	public float MoveTolerance = 5f;

	private DragGesture gesture;
	private Vector2 startPosition;

	protected virtual void Update()
	{
		if (Input.touchCount == 0)
		{
			return;
		}

		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			startPosition = touch.position;
			gesture = null;
			return;
		}

		if (gesture == null)
		{
			float dx = touch.position.x - startPosition.x;
			float dy = touch.position.y - startPosition.y;
			if (dx * dx + dy * dy < MoveTolerance * MoveTolerance)
			{
				return;
			}
			gesture = new DragGesture();
			gesture.State = GestureRecognitionState.Started;
		}
		else
		{
			gesture.State = GestureRecognitionState.InProgress;
		}

		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			gesture.State = GestureRecognitionState.Ended;
		}
		gesture.Position = touch.position;
		gesture.DeltaMove = touch.deltaPosition;

		DragGesture sent = gesture;
		if (sent.State == GestureRecognitionState.Ended)
		{
			gesture = null;
		}
		Engine.SendMessage(gameObject, "OnDrag", sent);
	}
}
