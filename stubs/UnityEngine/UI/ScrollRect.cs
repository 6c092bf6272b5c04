// Stand-in for the engine's UI ScrollRect, only the members this project calls.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		private float verticalPosition = 1f;

		/// <summary>Scroll position from 0 (bottom) to 1 (top).</summary>
		public float verticalNormalizedPosition
		{
			get { return verticalPosition; }
			set { verticalPosition = Mathf.Clamp01(value); }
		}
	}
}
