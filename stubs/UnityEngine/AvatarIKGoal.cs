// Stand-in for the engine's AvatarIKGoal, only the members this project calls.
namespace UnityEngine
{
	public enum AvatarIKGoal
	{
		RightHand = 3
	}
}
