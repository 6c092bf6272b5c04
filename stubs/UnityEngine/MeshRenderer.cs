// Stand-in for the engine's MeshRenderer, only the members this project calls.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
