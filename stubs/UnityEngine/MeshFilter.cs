// Stand-in for the engine's MeshFilter, only the members this project calls.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		private Mesh meshInstance;

		/// <summary>The filter's mesh; as in the engine, reading it when none is set creates an empty one.</summary>
		public Mesh mesh
		{
			get
			{
				if (meshInstance == null)
				{
					meshInstance = new Mesh();
				}
				return meshInstance;
			}
			set { meshInstance = value; }
		}
	}
}
