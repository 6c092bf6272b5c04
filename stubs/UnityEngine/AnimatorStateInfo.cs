// Stand-in for the engine's AnimatorStateInfo, only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// The state an Animator is in, passed to the animation-finished callbacks (which read none of it).
	/// </summary>
	public struct AnimatorStateInfo
	{
	}
}
