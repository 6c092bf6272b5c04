using UnityEngine;
using System;

namespace ElvaLia
{
	/// <summary>
	/// What the InputManager tells its listeners about a tap or a swipe.
	/// </summary>
	public class InputEventArgs : EventArgs
	{
		/// <summary>
		/// Where a gesture happened, in screen pixels.
		/// </summary>
		public class Gesture
		{
			/// <summary>
			/// Where the finger was lifted for a tap, where it was when the swipe was recognised.
			/// </summary>
			public Vector2 Position;
		}

		public Gesture gesture;

		public InputEventArgs(Vector2 position)
		{
			gesture = new Gesture();
			gesture.Position = position;
		}
	}
}
