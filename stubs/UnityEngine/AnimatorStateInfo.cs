// Stand-in for the engine's AnimatorStateInfo, only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// The state an Animator is in, passed to the animation-finished callbacks: named after the
	/// trigger that played it.
	/// </summary>
	public struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName(string name)
		{
			return this.name == name;
		}
	}
}
