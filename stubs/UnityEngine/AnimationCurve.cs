// Stand-in for the engine's AnimationCurve and Keyframe, only the members this project calls.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>A curve through keys, evaluated with straight lines between them; flat before the first key and after the last one.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve() : this(new Keyframe[0]) { }

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
			Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
		}

		public int length { get { return keys == null ? 0 : keys.Length; } }

		public float Evaluate(float time)
		{
			if (length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					float span = b.time - a.time;
					return span > 0f ? a.value + (b.value - a.value) * (time - a.time) / span : b.value;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
