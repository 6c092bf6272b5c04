// Stand-in for the engine's UI Graphic, only the members this project calls.
namespace UnityEngine.UI
{
	/// <summary>
	/// A UI element drawn through the CanvasRenderer on its object; keeps colour and alpha, draws
	/// nothing.
	/// </summary>
	[RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				CanvasRenderer renderer = GetComponent<CanvasRenderer>();
				return renderer != null ? renderer : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		/// <summary>Fades the drawn alpha to the target; nothing is drawn between, so it lands at once.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}
	}
}
