// Stand-in for the engine's CanvasRenderer, only the members this project calls.
namespace UnityEngine
{
	/// <summary>Keeps the alpha a UI graphic is drawn with.</summary>
	public class CanvasRenderer : Component
	{
		private float alpha = 1f;

		public void SetAlpha(float alpha)
		{
			this.alpha = alpha;
		}
	}
}
