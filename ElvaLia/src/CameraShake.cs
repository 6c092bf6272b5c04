using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Shakes the camera while enabled: enabling it starts a shake of ShakeDuration seconds whose
	/// strength fades from ShakeAmount to nothing, after which it disables itself.
	/// </summary>
	public class CameraShake : MonoBehaviour
	{
		public float ShakeDuration = 0.3f;
		public float ShakeAmount = 0.2f;

		protected float RemainingTime;
		protected Vector3 ShakeOffset;

		protected virtual void OnEnable()
		{
			RemainingTime = ShakeDuration;
			ShakeOffset = Vector3.zero;
		}

		/// <summary>
		/// Runs after the camera has been placed: the previous frame's offset is taken back and a
		/// new one added, so the shake never moves the camera away for good.
		/// </summary>
		protected virtual void LateUpdate()
		{
			transform.localPosition -= ShakeOffset;
			RemainingTime -= Time.deltaTime;

			if (RemainingTime <= 0f)
			{
				ShakeOffset = Vector3.zero;
				enabled = false;
				return;
			}

			float strength = ShakeAmount * RemainingTime / ShakeDuration;
			ShakeOffset = new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength), 0f);
			transform.localPosition += ShakeOffset;
		}
	}
}
