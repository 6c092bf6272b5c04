// Stand-in for the engine's SkinnedMeshRenderer, only the members this project calls.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
	}
}
