// Stand-in for the engine's Renderer, only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// Keeps its materials and whether it is enabled; draws nothing. It starts with one blank
	/// material, as a renderer on a prefab has.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;

		private Material[] materialList;

		public Material[] materials
		{
			get
			{
				if (materialList == null)
				{
					materialList = new Material[] { new Material() };
				}
				return materialList;
			}
			set { materialList = value; }
		}

		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set
			{
				if (materials.Length == 0)
				{
					materialList = new Material[1];
				}
				materialList[0] = value;
			}
		}
	}
}
