// Stand-in for the engine's TrailRenderer, only the members this project calls.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
	}
}
