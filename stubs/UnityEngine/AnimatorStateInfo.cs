// Stand-in for the engine's AnimatorStateInfo, only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// The state an Animator is in: named after the trigger that started it.
	/// </summary>
	public struct AnimatorStateInfo
	{
		private readonly string name;
		private readonly float time;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name;
			this.time = normalizedTime;
		}

		public float normalizedTime { get { return time; } }

		/// <summary>True for the state's own name or its "Layer.State" path.</summary>
		public bool IsName(string name)
		{
			return this.name != null && (name == this.name || name.EndsWith("." + this.name));
		}
	}
}
