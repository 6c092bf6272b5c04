// Stand-in for the engine's Animator, only the members this project calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Records the parameters set on it. There are no transitions: a trigger plays its state at the
	/// next frame step (while the animator is enabled and active), and that same step tells the
	/// behaviours on this object and its ancestors that the animation finished, through the message
	/// OnAnimationFinishedCallback(animator, stateInfo, layerIndex), unless the trigger leads to a
	/// looping state, whose animation never finishes.
	/// </summary>
	public class Animator : Behaviour
	{
		private static readonly List<Animator> waiting = new List<Animator>();

		private List<string> triggers = new List<string>();
		private Dictionary<string, object> values;
		private int setFrame;

		public float speed = 1f;

		/// <summary>
		/// The animator controller's content: the triggers that lead to a looping state (an idle).
		/// </summary>
		public List<string> LoopingTriggers = new List<string>();

		public void SetTrigger(string name)
		{
			if (!triggers.Contains(name))
			{
				triggers.Add(name);
			}
			setFrame = Time.frameCount;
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

		public void SetLayerWeight(int layerIndex, float weight) { Set("layer " + layerIndex, weight); }

		public void SetLookAtWeight(float weight) { Set("look at weight", weight); }
		public void SetLookAtPosition(Vector3 lookAtPosition) { Set("look at position", lookAtPosition); }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { Set("position weight " + goal, value); }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { Set("rotation weight " + goal, value); }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { Set("position " + goal, goalPosition); }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { Set("rotation " + goal, goalRotation); }

		/// <summary>Keeps a value set on this animator (made on first use, so that copies of a prefab do not share it).</summary>
		private void Set(string key, object value)
		{
			if (values == null)
			{
				values = new Dictionary<string, object>();
			}
			values[key] = value;
		}

		/// <summary>
		/// One animation step, called by the frame runner once a frame, before the Start and Update
		/// messages: plays the triggers set in an earlier frame and reports each finished animation.
		/// </summary>
		internal static void DeliverPending()
		{
			Animator[] animators = waiting.ToArray();
			foreach (Animator animator in animators)
			{
				if (animator == null)
				{
					waiting.Remove(animator);
				}
				else if (animator.setFrame < Time.frameCount && animator.isActiveAndEnabled && animator.speed > 0f)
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
				if (LoopingTriggers.Contains(trigger))
				{
					continue;
				}
				AnimatorStateInfo state = new AnimatorStateInfo { name = trigger };
				for (Transform t = transform; t != null; t = t.parent)
				{
					Engine.SendMessage(t.gameObject, "OnAnimationFinishedCallback", this, state, 0);
				}
			}
		}
	}
}
