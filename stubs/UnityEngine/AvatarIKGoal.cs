// Stand-in for the engine's AvatarIKGoal, only the members this project calls.
namespace UnityEngine
{
	public enum AvatarIKGoal
	{
		LeftFoot = 0,
		RightFoot = 1,
		LeftHand = 2,
		RightHand = 3
	}
}
