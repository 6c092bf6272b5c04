// Stand-in for the engine's Input, only the members this project calls, fed by the start (taps, swipes, keys).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27, A = 97, B = 98, C = 99, M = 109 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get { return Time.deltaTime; } }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		/// <summary>What one frame's input holds: at most one touch (mirrored on mouse button 0) and one key.</summary>
		sealed class FrameInput
		{
			public Touch[] touches = new Touch[0];
			public KeyCode key;
			public bool keyDown, keyUp;
		}

		static readonly List<FrameInput> queue = new List<FrameInput>();
		static FrameInput current = new FrameInput();
		static Vector2 lastPointer;

		#region Feeding (the start)
		/// <summary>A one-finger tap at a screen position: down this frame, up the next.</summary>
		public static void QueueTap(Vector2 screenPos)
		{
			QueueTouch(TouchPhase.Began, screenPos, screenPos);
			QueueTouch(TouchPhase.Ended, screenPos, screenPos);
		}

		/// <summary>A touch that begins at from, moves over three frames and ends at to.</summary>
		public static void QueueSwipe(Vector2 from, Vector2 to)
		{
			QueueTouch(TouchPhase.Began, from, from);
			Vector2 last = from;
			for (int i = 1; i <= 3; i++)
			{
				Vector2 p = new Vector2(from.x + (to.x - from.x) * i / 3f, from.y + (to.y - from.y) * i / 3f);
				QueueTouch(TouchPhase.Moved, p, last);
				last = p;
			}
			QueueTouch(TouchPhase.Ended, to, to);
		}

		/// <summary>A key pressed for one frame.</summary>
		public static void QueueKey(KeyCode key)
		{
			queue.Add(new FrameInput { key = key, keyDown = true });
			queue.Add(new FrameInput { key = key, keyUp = true });
		}

		static void QueueTouch(TouchPhase phase, Vector2 position, Vector2 previous)
		{
			Touch t = new Touch { position = position, deltaPosition = new Vector2(position.x - previous.x, position.y - previous.y), phase = phase };
			queue.Add(new FrameInput { touches = new[] { t } });
		}

		/// <summary>Moves on to the next queued frame of input (called by the frame runner).</summary>
		internal static void NextFrame()
		{
			current = queue.Count > 0 ? queue[0] : new FrameInput();
			if (queue.Count > 0) queue.RemoveAt(0);
			if (current.touches.Length > 0) lastPointer = current.touches[0].position;
		}
		#endregion

		#region Touches and mouse
		public static int touchCount { get { return current.touches.Length; } }
		public static Touch GetTouch(int index) { return current.touches[index]; }
		public static Vector3 mousePosition { get { return new Vector3(lastPointer.x, lastPointer.y, 0f); } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && touchCount > 0 && current.touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return button == 0 && touchCount > 0 && current.touches[0].phase != TouchPhase.Ended; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && touchCount > 0 && current.touches[0].phase == TouchPhase.Ended; }
		#endregion

		#region Keys
		public static bool GetKeyDown(KeyCode key) { return current.keyDown && current.key == key; }
		public static bool GetKeyUp(KeyCode key) { return current.keyUp && current.key == key; }
		#endregion
	}
}
