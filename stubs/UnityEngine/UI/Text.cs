// Stand-in for the engine's UI Text, only the members this project calls.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public Font font;
	}
}
