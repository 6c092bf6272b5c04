// Stand-in for the engine's Animator, only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Records the parameters set on it. There are no transitions: a trigger plays its state at the
	/// next frame step (while the animator is enabled and active), and that same step tells the
	/// behaviours on this object and its ancestors that the animation finished, through the message
	/// OnAnimationFinishedCallback(animator, stateInfo, layerIndex).
	/// </summary>
	public class Animator : Behaviour
	{
		private static readonly List<Animator> waiting = new List<Animator>();
		private static int frame;

		private readonly List<string> triggers = new List<string>();
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		private readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		private readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
		private readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
		private readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();
		private AnimatorStateInfo state;
		private int setFrame;

		private float lookAtWeight;
		private Vector3 lookAtPosition;

		public float speed = 1f;

		public void SetTrigger(string name)
		{
			if (!triggers.Contains(name))
			{
				triggers.Add(name);
			}
			setFrame = frame;
			if (!waiting.Contains(this))
			{
				waiting.Add(this);
			}
		}

		public void ResetTrigger(string name)
		{
			triggers.Remove(name);
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return state;
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool value; bools.TryGetValue(name, out value); return value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float value; floats.TryGetValue(name, out value); return value; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int value; ints.TryGetValue(name, out value); return value; }

		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { float value; return layerWeights.TryGetValue(layerIndex, out value) ? value : (layerIndex == 0 ? 1f : 0f); }

		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[goal] = value; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { float value; ikPositionWeights.TryGetValue(goal, out value); return value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[goal] = value; }
		public float GetIKRotationWeight(AvatarIKGoal goal) { float value; ikRotationWeights.TryGetValue(goal, out value); return value; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 value; ikPositions.TryGetValue(goal, out value); return value; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[goal] = goalRotation; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { Quaternion value; return ikRotations.TryGetValue(goal, out value) ? value : Quaternion.identity; }

		/// <summary>
		/// One animation step, called by the frame runner once a frame before the Updates: plays the
		/// triggers set in an earlier frame and reports each finished animation.
		/// </summary>
		internal static void DeliverPending()
		{
			frame++;
			Animator[] animators = waiting.ToArray();
			foreach (Animator animator in animators)
			{
				if (animator == null)
				{
					waiting.Remove(animator);
				}
				else if (animator.setFrame < frame && animator.isActiveAndEnabled && animator.speed > 0f)
				{
					waiting.Remove(animator);
					animator.PlayTriggers();
				}
			}
		}

		private void PlayTriggers()
		{
			while (triggers.Count > 0 && this != null)
			{
				string trigger = triggers[0];
				triggers.RemoveAt(0);
				state = new AnimatorStateInfo(trigger, 1f);
				for (Transform t = transform; t != null; t = t.parent)
				{
					Engine.SendMessage(t.gameObject, "OnAnimationFinishedCallback", this, state, 0);
				}
			}
		}
	}
}
