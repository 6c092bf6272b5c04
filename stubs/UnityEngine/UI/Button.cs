// Stand-in for the engine's UI Button, only the members this project calls.
namespace UnityEngine.UI
{
	public class Button : Selectable
	{
	}
}
