// Stand-in for the engine's UI MaskableGraphic, only the members this project calls.
namespace UnityEngine.UI
{
	public class MaskableGraphic : Graphic
	{
	}
}
