using UnityEngine;
using System;

namespace ElvaLia
{
	/// <summary>
	/// Turns the first touch (or, without touches, the left mouse button) into gestures: a press
	/// that moves at least MinSwipeDistance pixels is a swipe in the direction it moved most, a
	/// press released before that is a tap. The gestures are raised as static events.
	/// </summary>
	public class InputManager : MonoBehaviour
	{
		#region Public Variables

		public static event Action<InputEventArgs> Tap;
		public static event Action<InputEventArgs> SwipeLeft;
		public static event Action<InputEventArgs> SwipeRight;
		public static event Action<InputEventArgs> SwipeUp;
		public static event Action<InputEventArgs> SwipeDown;

		/// <summary>
		/// Distance in pixels a press has to move to be a swipe.
		/// </summary>
		public float MinSwipeDistance = 40f;

		#endregion

		#region Protected Variables

		protected bool IsPressed;
		protected bool IsSwiped;
		protected Vector2 StartPosition;

		#endregion

		#region Unity Functions

		protected virtual void Update()
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);

				switch (touch.phase)
				{
					case TouchPhase.Began:
						Press(touch.position);
						break;
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						Move(touch.position);
						break;
					case TouchPhase.Ended:
						Release(touch.position, true);
						break;
					case TouchPhase.Canceled:
						Release(touch.position, false);
						break;
				}
			}
			else if (Input.GetMouseButtonDown(0))
			{
				Press(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			}
			else if (Input.GetMouseButtonUp(0))
			{
				Release(new Vector2(Input.mousePosition.x, Input.mousePosition.y), true);
			}
			else if (Input.GetMouseButton(0))
			{
				Move(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
			}
		}

		#endregion

		#region Protected Functions

		protected virtual void Press(Vector2 position)
		{
			IsPressed = true;
			IsSwiped = false;
			StartPosition = position;
		}

		/// <summary>
		/// A press is recognised as a swipe as soon as it is far enough, once per press.
		/// </summary>
		protected virtual void Move(Vector2 position)
		{
			Vector2 delta = position - StartPosition;

			if (IsPressed && !IsSwiped && delta.x * delta.x + delta.y * delta.y >= MinSwipeDistance * MinSwipeDistance)
			{
				IsSwiped = true;
				RaiseSwipe(position);
			}
		}

		protected virtual void Release(Vector2 position, bool ended)
		{
			if (IsPressed && ended)
			{
				Move(position);

				if (!IsSwiped)
				{
					Raise(Tap, position);
				}
			}

			IsPressed = false;
		}

		protected virtual void RaiseSwipe(Vector2 position)
		{
			Vector2 delta = position - StartPosition;

			if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
			{
				Raise(delta.x < 0f ? SwipeLeft : SwipeRight, position);
			}
			else
			{
				Raise(delta.y < 0f ? SwipeDown : SwipeUp, position);
			}
		}

		protected static void Raise(Action<InputEventArgs> gestureEvent, Vector2 position)
		{
			if (gestureEvent != null)
			{
				gestureEvent(new InputEventArgs(position));
			}
		}

		#endregion
	}
}
