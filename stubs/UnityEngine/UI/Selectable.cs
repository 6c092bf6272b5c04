// Stand-in for the engine's UI Selectable, only the members this project calls.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
	}
}
