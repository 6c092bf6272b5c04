// Stand-in for the engine's Shader, only the members this project calls.
namespace UnityEngine
{
	/// <summary>A shader asset, known by its name.</summary>
	public class Shader : Object
	{
	}
}
