// Stand-in for the engine's Mesh, only the members this project calls.
namespace UnityEngine
{
	/// <summary>A mesh asset holding no geometry; keeps its bounds.</summary>
	public class Mesh : Object
	{
		public Bounds bounds;
	}
}
