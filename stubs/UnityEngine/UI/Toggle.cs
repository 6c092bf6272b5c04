// Stand-in for the engine's UI Toggle, only the members this project calls.
namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		public bool isOn;
	}
}
