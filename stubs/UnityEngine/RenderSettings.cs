// Stand-in for the engine's RenderSettings, only the members this project calls.
namespace UnityEngine
{
	/// <summary>The scene's render settings; kept, nothing is drawn.</summary>
	public static class RenderSettings
	{
		public static Color fogColor;
	}
}
