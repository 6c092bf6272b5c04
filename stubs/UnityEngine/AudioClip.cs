// Stand-in for the engine's AudioClip, only the members this project calls.
namespace UnityEngine
{
	/// <summary>A sound asset: a named placeholder holding no samples.</summary>
	public class AudioClip : Object
	{
		/// <summary>Length in seconds; a placeholder clip is empty.</summary>
		public float length;
	}
}
