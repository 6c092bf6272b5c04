/*
 * Controls the object that holds the player's spawn point. OpenDoor fires the animator trigger and
 * door sound. ShowBenHigh spawns the BenHigh character once through the player's
 * TransformationManager. RepositionPlayer moves the player to PlayerSpawn facing along
 * PositionOffsetToLookAt. AutoDestroy removes the object after five seconds, and ApplyAmbientColor
 * tints its materials to match the next level's skybox.
 */
using System;
using System.Collections;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Script controlador del <see cref="RustbucketModuleObject"/>
    /// </summary>
    public class Rustbucket : MonoBehaviour
    {
        /// <summary>
        /// Evento que ocurre cuando el rustBucket abre la puerta
        /// </summary>
        public static event Action<Rustbucket> OnDoorOpened;

        /// <summary>
        /// Must match a trigger parameter name in the assigned Animator's controller.
        /// </summary>
        public const string TRIGGER_OPEN_DOOR = "OpenDoor";

        public Transform Door;
        public Transform PlayerSpawn;

        /// <summary>
        /// Guards ShowBenHigh so the character is instantiated only once, until AutoDestroy clears
        /// the flag.
        /// </summary>
        public bool PlayerSpawned;

        /// <summary>
        /// Animator attached
        /// </summary>
        public Animator Animator;

        public AudioClip DoorSFX;

        protected Ben10PlayerController PlayerController;
        /// <summary>
        /// The default (0, 0, -10) makes the player face world -Z.
        /// </summary>
        public Vector3 PositionOffsetToLookAt = Vector3.back * 10;

        /// <summary>
        /// Abre la puerta
        /// </summary>
        public virtual void OpenDoor()
        {
            // The trigger fires only when both Door and Animator are assigned.
            if (Door != null && Animator != null)
            {
                Animator.SetTrigger(TRIGGER_OPEN_DOOR);
            }

            if (DoorSFX != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(DoorSFX);
            }
        }

        public virtual void ShowBenHigh()
        {
            PlayerController = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController;

            if (PlayerController != null && !PlayerSpawned)
            {
                TransformationManager transform = PlayerController.GetComponent<TransformationManager>();
                transform.InstantiateCharacter("BenHigh");
                PlayerSpawned = true;
            }
        }

        public virtual void RepositionPlayer()
        {
            PlayerController = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController;
            if (PlayerController != null)
            {
                PlayerController.transform.position = PlayerSpawn.position;
                // Looking at a point offset from the player's own position turns it along the
                // offset, wherever it stands.
                PlayerController.transform.LookAt(PlayerController.transform.position + PositionOffsetToLookAt);
            }
        }

        protected virtual void RaiseOnDoorOpened()
        {
            if (OnDoorOpened != null)
            {
                OnDoorOpened(this);
            }
        }

        public virtual void AutoDestroy()
        {
            PlayerSpawned = false;
            // PlayerSpawned is cleared immediately, before the five-second delay.
            StartCoroutine(DestroySelf(5));
        }

        protected IEnumerator DestroySelf(float sec)
        {
            yield return new WaitForSeconds(sec);

            Destroy(gameObject);
        }

        /// <summary>
        /// Picks the skybox for the next level's number. When that skybox enables it, sets
        /// _AmbientColor on every material that has the property. Renderer.materials returns
        /// per-renderer instances, so other objects sharing those materials keep their color.
        /// </summary>
        public virtual void ApplyAmbientColor()
        {
            int idNumber = Ben10GameManager.Instance.Ben10LevelManager.GetLevelIdNumber(Ben10GameManager.Instance.GetNextLevelIdToPlay());

            Ben10Skybox skybox = Ben10GameManager.Instance.SkyboxProvider.GetSkyboxPrefabByType(Ben10GameManager.Instance.SkyboxProvider.GetTypeByLevel(idNumber));
            Renderer[] parts = GameObjectUtils.GetComponentsInHierarchy<Renderer>(gameObject, true, true);

            if (skybox != null && parts != null && parts.Length > 0 && skybox.ApplyAmbientColorToCharacters)
            {
                foreach (Renderer part in parts)
                {
                    Material[] materials = part.materials;
                    foreach (Material material in materials)
                    {
                        if (material.HasProperty("_AmbientColor"))
                        {
                            material.SetColor("_AmbientColor", skybox.CharactersAmbientColor);
                        }
                    }
                }
            }
        }
    }
}
