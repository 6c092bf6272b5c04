// Stand-in for the engine's Sprite, only the members this project calls.
namespace UnityEngine
{
	/// <summary>An art asset: a named placeholder.</summary>
	public class Sprite : Object
	{
	}
}
