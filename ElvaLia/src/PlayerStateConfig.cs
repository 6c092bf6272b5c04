/*
 * Per-state inspector settings; PlayerState reads the trigger list, the random-choice flag and the
 * destroy-on-finish flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElvaLia {
	public class PlayerStateConfig : MonoBehaviour {

		public List<string> AnimationTriggers;
		public bool RandomAnimation = true;
		public bool DestroyOnFinish = true;
		public bool IsExclusiveState;
		public AudioClip SFX;
	}
}
