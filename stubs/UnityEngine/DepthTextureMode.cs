// Stand-in for the engine's DepthTextureMode, only the members this project calls.
namespace UnityEngine
{
	[System.Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
	}
}
