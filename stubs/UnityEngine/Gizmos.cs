// Stand-in for the engine's Gizmos, only the members this project calls.
namespace UnityEngine
{
	/// <summary>Debug shapes for the editor's scene view.</summary>
	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			// Gizmos show only in the editor's scene view, and there is none here.
		}
	}
}
