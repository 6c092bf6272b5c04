/*
 * On launch, moves the main camera's Ben10FollowTarget. It first passes CanJump and a height from
 * this trigger's BoxCollider to OnMoveCamera. Unless ResetDefaults is set, it then applies
 * CameraOffset, Rotation and FOV; with ResetDefaults it restores the camera position instead.
 */
using UnityEngine;

namespace Eltanix
{
	public class ChangeCameraPositionTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region VARS DECLARATION

        public Vector3 CameraOffset;
        public Vector3 Rotation;
        /// <summary>
        /// Zero or less means no FOV chosen; LaunchTrigger picks the follow target's FOV or 60.
        /// </summary>
        public float FOV = -1f;
        public bool ResetDefaults;
        public bool CanJump = true;

        /// <summary>
        /// Added after the halved height sum.
        /// </summary>
        [Tooltip("If you want a specific camera offset used with center of this trigger when player cant jump (Y coords)")]
        public float TriggerYOffset;
        #endregion

        #region BASE METHODS

        public override void LaunchTrigger()
		{
			Ben10FollowTarget _SpecificMonoBehaviour = ((Component)Camera.main).GetComponent<Ben10FollowTarget>();
			if (_SpecificMonoBehaviour != null)
            {
                // Height is (collider transform Y + box size Y) / 2 + TriggerYOffset. Example: Y
                // 4, size 2, offset 1 gives 4.
                _SpecificMonoBehaviour.OnMoveCamera(CanJump, ((gameObject.GetComponent<BoxCollider>().transform.position.y + gameObject.GetComponent<BoxCollider>().size.y)) / 2 + TriggerYOffset);
				if(!ResetDefaults)
				{
					if(FOV <= 0)
					{
						if(_SpecificMonoBehaviour.FOV > 0)
						{
							// Stored in the field, so later launches reuse this value instead of
							// picking again.
							FOV = _SpecificMonoBehaviour.FOV;
						}
						else
						{
							FOV = 60;
						}
					}

					_SpecificMonoBehaviour.ChangeCameraOffset(CameraOffset, false);
					_SpecificMonoBehaviour.ChangeCameraRotation(Rotation, 3.0f);
					_SpecificMonoBehaviour.ChangeCameraFOV(FOV, 0.5f);
				}
				else
				{
					// ResetDefaults skips offset, rotation and FOV entirely.
					_SpecificMonoBehaviour.RestorePosition();
				}
            }
		}

        #endregion
    }
}
