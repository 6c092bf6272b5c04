// Stand-in for the engine's Font, only the members this project calls.
namespace UnityEngine
{
	/// <summary>An art asset: a named placeholder.</summary>
	public class Font : Object
	{
	}
}
