// Replacement for the outside library DCM (DrawCallMinimizer), only the members this project calls.
using UnityEngine;

namespace DCM
{
	/// <summary>Merges the meshes under it to save draw calls; nothing is drawn here, so it has nothing to merge.</summary>
	public class DrawCallMinimizer : MonoBehaviour
	{
	}
}
