using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Measures the frame rate of the run over the last SampleTime seconds, so work that can
	/// wait (spawning module objects) slows down when frames get long.
	/// </summary>
	public class RunnerPerformanceChecker : MonoBehaviour
	{
		public float SampleTime = 1.0f;
		public float MinFrameRate = 25.0f;

		public float FrameRate { get; protected set; }

		protected float SampleElapsed = 0;
		protected int SampleFrames = 0;

		public bool IsPerformanceLow
		{
			get { return FrameRate > 0 && FrameRate < MinFrameRate; }
		}

		public virtual void Init()
		{
			FrameRate = 0;
			SampleElapsed = 0;
			SampleFrames = 0;
		}

		protected virtual void Update()
		{
			SampleElapsed += Time.deltaTime;
			SampleFrames++;

			if (SampleElapsed >= SampleTime)
			{
				FrameRate = SampleFrames / SampleElapsed;
				SampleElapsed = 0;
				SampleFrames = 0;
			}
		}
	}
}
